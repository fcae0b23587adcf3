/*
 * Sets up the battle components for the in-game scene and loads a single hero prefab. In that
 * scene, Start finds two objects by path, attaches BattleScene to one and DualManager plus AI to
 * the other, and caches the references. A hero loads from Resources, or from Registry._HeroRes
 * when asset bundle mode is on. Only one hero instance is kept, and asking again for the current
 * name does nothing. The public result counters are reset by InitResultCount.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
    private GameObject _battle_Scene;
    private GameObject _dual;
    /// <summary>
    /// The live hero instance; loading a different name destroys it first.
    /// </summary>
    private GameObject _hero;
    public BattleScene _bs;
    public DualManager _dm;
    public AI _ai;

    // game result
    public int _turn_PlayCount;
    public int _spent_Mana;
    public int _game_ReleaseCount;
    public int _game_DestroyCount;
    public float _play_StartTime;
    public float _playTime;

    // dynamic load
    private string curLoadHeroName = string.Empty;

    void Start() {
        this.InitGameSystem();
    }

    void Update() {
    }

    public void InitGameSystem() {
        // In other scenes _bs, _dm and _ai stay unset. An early return leaves later fields null; a
        // missing DualManager, for example, sets _bs but not _dm or _ai.
        if (Registry._scene == GameScene._Scene_InGame) {
            _battle_Scene = GameObject.Find("/GameSystem/BattleScene");
            if (_battle_Scene == null) {
                Debug.LogError(" _battle_Scene Initialize fail"); return;
            }
            // The component is added by type name, then fetched with GetComponent to get a typed
            // reference.
            _battle_Scene.AddComponent("BattleScene");
            _bs = _battle_Scene.GetComponent<BattleScene>();
    
            _dual = GameObject.Find("/GameSystem/DualManager");
            if (_dual == null) {
                Debug.LogError(" DualManager Initialize fail"); return;
            }
            _dual.AddComponent("DualManager");
            _dual.AddComponent("AI");
    
            _dm = _dual.GetComponent<DualManager>();
            _ai = _dual.GetComponent<AI>();
        }
    }

    public void InitResultCount() {
        _turn_PlayCount = 0;
        _spent_Mana = 0;
        _game_ReleaseCount = 0;
        _game_DestroyCount = 0;
        _playTime = 0;
        _play_StartTime = 0;
    }

    /// <summary>
    /// Resources.Load resolves the path inside a Resources folder; a missing asset or a
    /// non-GameObject gives null, which is logged and returned.
    /// </summary>
    public GameObject Load(string name) {
        var gob = Resources.Load(name) as GameObject;
        if (gob == null) {
            Debug.Log(name + " load fail");
        }
        return gob;
    }

    // hero prefab load
    public void LoadHero(string prefabsname) {
        if(Registry._assetBundleMode){
            LoadAsset(prefabsname);   
            return;
        }
        // For "Knight" this gives "HeroData/Knight/Knight".
        string _hero_data_name = "HeroData/" + prefabsname + "/" + prefabsname;
        if (_hero != null) {
            if (prefabsname == curLoadHeroName) { return; }
            Destroy(_hero);
            _hero = null;
        }
        // The name is stored before loading. After a failed load _hero stays null, so the next
        // call for that name skips the same-name check and retries.
        curLoadHeroName = prefabsname;
        _hero = Load(_hero_data_name);
        if (_hero == null) {
            Debug.Log("not load fire object : " + _hero_data_name);
            return;
        }
        _hero = Instantiate(_hero) as GameObject;
        _hero.transform.parent = transform;
        _hero.SetActive(true);
        _hero.AddComponent("BattleField");
    }

    // DestroyHeroObj
    public void HeroDestroy() {
        if (_hero != null) {
            Destroy (_hero);
            _hero = null;
        }
    }

    public void LoadAsset(string prefabname){
        if (_hero != null) {
            if (prefabname == curLoadHeroName) { return; }
            Destroy(_hero);
            _hero = null;

        }
        curLoadHeroName = prefabname;
        // The bundle is searched by bare prefab name, without the HeroData folder path.
        _hero = Registry._HeroRes.Load(prefabname, typeof(GameObject)) as GameObject;
        
        if (_hero == null) {
            Debug.Log("not load hero object : " + prefabname);
            return;
        }        
        _hero = Instantiate(_hero) as GameObject;
        // Shaders are rebound before the instance is parented and activated.
        RefreshShader(ref _hero);
        _hero.transform.parent = transform;
        _hero.SetActive(true);
        _hero.AddComponent("BattleField");
    }

    public void RefreshShader(ref GameObject gob) {
        if(Registry._assetBundleMode){
            var _renderer_list = gob.GetComponentsInChildren<Transform>();
            foreach(Transform _renderer_d in _renderer_list) {
                if (_renderer_d.gameObject.renderer != null) {
                    // Reading renderer.materials gives this renderer its own material copies, so
                    // the swap leaves shared materials untouched. A name that Shader.Find cannot
                    // resolve keeps its current shader.
                    foreach(Material _mt in _renderer_d.gameObject.renderer.materials) {
                        var _name = _mt.shader.name;
                        var _find_shader = Shader.Find(_name);
                        if (_find_shader != null) {
                        _mt.shader = _find_shader;
                        }
                    }
                }
            }
        }
    }
}
