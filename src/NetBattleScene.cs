/*
 * Builds the 3D battle scene for a networked card match. It loads the battlefield map chosen by
 * Registry._battle_Map_Index, plus hidden glow plates and target markers, either from the battle
 * asset bundle or from resource paths, depending on Registry._assetBundleMode. LoadCardObject then
 * creates one small card object per deck card and hero card, for the player and the opponent. Each
 * card gets its label offsets and textures in CardObjectSetting and is registered by its unique id
 * in the player or opponent library. The other scripts then drive the plates and markers through
 * the View and Set methods. OnDestroy tears down every object this class created.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NetBattleScene : MonoBehaviour
{
    /// <summary>
    /// The integer values are compared directly with Registry._cardinfo.GetType results, so they
    /// have to stay equal to the type codes that lookup returns.
    /// </summary>
    private enum CardKind
    {
        Creature = 1,
        Enchantment = 2,
        Equipment = 3,
        Mana = 4,
    }

    /// <summary>
    /// Holds the instantiated battlefield map once InitBaseObject succeeds. It stays null if the
    /// map asset could not be loaded.
    /// </summary>
    private GameObject _base;

    //Stage
    public BattleField _field = null;

    //Glow
    public GameObject _player_Plate = null;
    public GameObject _enemy_Plate = null;

    //Ux Emit
    public GameObject _player_UxCard = null;
    public GameObject _enemy_UxCard = null;
    /// <summary>
    /// Remembers which target marker the last ViewUX call showed, so SetUXPos knows which one to
    /// move.
    /// </summary>
    private int _ux_Type;

    /// <summary>
    /// Seven hidden clones of the enemy target marker, filled by LoadUXCard. Every index used by
    /// the defense methods must fall in 0..6.
    /// </summary>
    public GameObject[] _enemy_DefenseUX = new GameObject[7];

    // Small Object
    private GameObject CardObj;

    // 게임의 시작 시점에 실행.
    void Awake()
    {
        if (CardObj != null)
        {
            Destroy(CardObj);
            CardObj = null;
        }
    }

    // Use this for initialization
    void Start()
    {
        // The field is cleared before the load, so the null check inside InitBaseObject reflects
        // only this load attempt.
        _base = null;
        InitBaseObject();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Picks the map asset from Registry._battle_Map_Index, instantiates it under this object, and
    /// attaches a BattleField component. Only after the map succeeds does it load the plates and
    /// target markers.
    /// </summary>
    public void InitBaseObject()
    {
        // 불러오기.
        string _obj = string.Empty;

        // Bundle mode looks up assets by short names in Registry._BattleRes, while the other
        // branch passes folder paths to NetGame._gm.Load. Every asset load in this class follows
        // this split.
        if (Registry._assetBundleMode)
        {
            // Any index outside 0..5 matches no branch below, so it keeps this ice map default.
            // For example, index 9 loads "icemap".
            _obj = "icemap";

            if (Registry._battle_Map_Index == 0)
            {
                _obj = "icemap";
            }
            else if (Registry._battle_Map_Index == 1)
            {
                _obj = "magmamap";
            }
            else if (Registry._battle_Map_Index == 2)
            {
                _obj = "darkwoodmap";
            }
            else if (Registry._battle_Map_Index == 3)
            {
                _obj = "desertmap";
            }
            else if (Registry._battle_Map_Index == 4)
            {
                _obj = "yeldar";
            }
            else if (Registry._battle_Map_Index == 5)
            {
                _obj = "darkwarm";
            }

            _base = Registry._BattleRes.Load(_obj, typeof(GameObject)) as GameObject;
        }
        else
        {
            // Same default as the bundle branch: an unknown index falls back to the ice map path.
            _obj = "BattleField/icemap/icemap";

            if (Registry._battle_Map_Index == 0)
            {
                _obj = "BattleField/icemap/icemap";
            }
            else if (Registry._battle_Map_Index == 1)
            {
                _obj = "BattleField/magmamap/magmamap";
            }
            else if (Registry._battle_Map_Index == 2)
            {
                _obj = "BattleField/darkwoodmap/darkwoodmap";
            }
            else if (Registry._battle_Map_Index == 3)
            {
                _obj = "BattleField/desertmap/desertmap";
            }
            else if (Registry._battle_Map_Index == 4)
            {
                _obj = "BattleField/yeldar/yeldar";
            }
            else if (Registry._battle_Map_Index == 5)
            {
                _obj = "BattleField/darkwarm/darkwarm";
            }

            _base = NetGame._gm.Load(_obj);
        }

        // On a failed load the method returns before LoadPlate and LoadUXCard run. The plates,
        // markers and _field then all stay null.
        if (_base == null)
        {
            Debug.Log("not load fire object : " + gameObject.name);
            return;
        }

        // 오브젝트를 동적 객체화.
        _base = Instantiate(_base) as GameObject;

        // Shaders are refreshed on the new instance, not on the loaded asset, so the asset itself
        // is left unchanged.
        RefreshShader(ref _base);

        _base.transform.parent = this.transform;
        _base.SetActive(true);
        // The BattleField component is added at runtime, and _field reads it back right away so
        // other code can reach it through this scene.
        _base.AddComponent<BattleField>();

        _field = _base.GetComponent<BattleField>();

        LoadPlate();
        LoadUXCard();
    }

    /// <summary>
    /// Loads the player and enemy glow plates in that order. Each is instantiated,
    /// shader-refreshed, parented here and left inactive until ViewPlate shows it.
    /// </summary>
    public void LoadPlate()
    {
        string _obj = string.Empty;

        if (Registry._assetBundleMode)
        {
            //BattleField/card/ourglow
            _obj = "ourglow";
            _player_Plate = Registry._BattleRes.Load(_obj, typeof(GameObject)) as GameObject;
        }
        else
        {
            //BattleField/card/ourglow
            _obj = "BattleField/card/ourglow";
            _player_Plate = NetGame._gm.Load(_obj);
        }

        // Returning here also skips the enemy plate, so a missing player glow leaves both plate
        // fields without instances.
        if (_player_Plate == null)
        {
            Debug.Log("not load fire object : " + _obj);
            return;
        }

        // 오브젝트를 동적 객체화.
        _player_Plate = Instantiate(_player_Plate) as GameObject;

        RefreshShader(ref _player_Plate);

        _player_Plate.transform.parent = this.transform;
        _player_Plate.SetActive(false);

        if (Registry._assetBundleMode)
        {
            //BattleField/card/enemyglow
            _obj = "enemyglow";
            _enemy_Plate = Registry._BattleRes.Load(_obj, typeof(GameObject)) as GameObject;
        }
        else
        {
            //BattleField/card/enemyglow
            _obj = "BattleField/card/enemyglow";
            _enemy_Plate = NetGame._gm.Load(_obj);
        }

        if (_enemy_Plate == null)
        {
            Debug.Log("not load fire object : " + _obj);
            return;
        }

        // 오브젝트를 동적 객체화.
        _enemy_Plate = Instantiate(_enemy_Plate) as GameObject;

        RefreshShader(ref _enemy_Plate);

        _enemy_Plate.transform.parent = this.transform;
        _enemy_Plate.SetActive(false);
    }

    /// <summary>
    /// Loads the player and enemy target markers the same way as the plates. It then makes the
    /// seven enemy defense marker clones from the enemy marker instance.
    /// </summary>
    public void LoadUXCard()
    {
        string _obj = string.Empty;

        if (Registry._assetBundleMode)
        {
            //BattleField/card/PlayerTarget
            _obj = "playertarget";
            _player_UxCard = Registry._BattleRes.Load(_obj, typeof(GameObject)) as GameObject;
        }
        else
        {
            //BattleField/card/PlayerTarget
            _obj = "BattleField/card/playertarget";
            _player_UxCard = NetGame._gm.Load(_obj);
        }

        // A missing player marker ends the method, so neither the enemy marker nor the defense
        // clones get created.
        if (_player_UxCard == null)
        {
            Debug.Log("not load fire object : " + _obj);
            return;
        }

        // 오브젝트를 동적 객체화.
        _player_UxCard = Instantiate(_player_UxCard) as GameObject;

        RefreshShader(ref _player_UxCard);

        _player_UxCard.transform.parent = this.transform;
        _player_UxCard.SetActive(false);

        if (Registry._assetBundleMode)
        {
            //BattleField/card/EnemyTarget
            _obj = "enemytarget";
            _enemy_UxCard = Registry._BattleRes.Load(_obj, typeof(GameObject)) as GameObject;
        }
        else
        {
            //BattleField/card/EnemyTarget
            _obj = "BattleField/card/enemytarget";
            _enemy_UxCard = NetGame._gm.Load(_obj);
        }

        if (_enemy_UxCard == null)
        {
            Debug.Log("not load fire object : " + _obj);
            return;
        }

        // 오브젝트를 동적 객체화.
        _enemy_UxCard = Instantiate(_enemy_UxCard) as GameObject;

        RefreshShader(ref _enemy_UxCard);

        _enemy_UxCard.transform.parent = this.transform;
        _enemy_UxCard.SetActive(false);

        // The clones are copied from the already shader-refreshed, inactive enemy marker instance,
        // so they are not passed through RefreshShader again. They are still deactivated
        // explicitly.
        for (int i = 0; i < 7; i++)
        {
            _enemy_DefenseUX[i] = Instantiate(_enemy_UxCard) as GameObject;

            _enemy_DefenseUX[i].transform.parent = this.transform;
            _enemy_DefenseUX[i].SetActive(false);
        }
    }

    /// <summary>
    /// Showing one plate does not hide the other, so both can be visible at once; only the Off
    /// value hides both. A type matching none of the three PlateKind values changes nothing.
    /// </summary>
    public void ViewPlate(int type)
    {
        if ((int)PlateKind.Player == type)
        {
            _player_Plate.SetActive(true);
        }
        else if ((int)PlateKind.Enemy == type)
        {
            _enemy_Plate.SetActive(true);
        }
        else if ((int)PlateKind.Off == type)
        {
            _player_Plate.SetActive(false);
            _enemy_Plate.SetActive(false);
        }
    }


    /// <summary>
    /// Records the shown marker in _ux_Type before activating it, which lets later SetUXPos calls
    /// move the matching object. As with ViewPlate, showing one marker leaves the other as it was.
    /// </summary>
    public void ViewUX(int type)
    {
        if ((int)PlateKind.Player == type)
        {
            _ux_Type = (int)PlateKind.Player;
            _player_UxCard.SetActive(true);
        }
        else if ((int)PlateKind.Enemy == type)
        {
            _ux_Type = (int)PlateKind.Enemy;
            _enemy_UxCard.SetActive(true);
        }
        else if ((int)PlateKind.Off == type)
        {
            _ux_Type = (int)PlateKind.Off;
            _player_UxCard.SetActive(false);
            _enemy_UxCard.SetActive(false);
        }
    }

    /// <summary>
    /// Lifts the marker 0.3 units above the given point; for example, pos (2, 1, 5) places it at
    /// (2, 1.3, 5). When _ux_Type is Off or was never set by ViewUX, neither marker moves.
    /// </summary>
    public void SetUXPos(Vector3 pos)
    {
        if ((int)PlateKind.Player == _ux_Type)
        {
            Vector3 v = pos;
            v.y += 0.3f;
            _player_UxCard.transform.position = v;
        }
        else if ((int)PlateKind.Enemy == _ux_Type)
        {
            Vector3 v = pos;
            v.y += 0.3f;
            _enemy_UxCard.transform.position = v;
        }
    }

    /// <summary>
    /// Activates one defense marker without changing the others, so several can be shown together.
    /// UnViewDefenseUx hides all seven, and UnviewSelect hides one.
    /// </summary>
    public void ViewDefenseUx(int index)
    {
        _enemy_DefenseUX[index].SetActive(true);
    }

    public void UnViewDefenseUx()
    {
        for (int i = 0; i < 7; i++)
        {
            _enemy_DefenseUX[i].SetActive(false);
        }
    }
    public void UnviewSelect(int index)
    {
        _enemy_DefenseUX[index].SetActive(false);
    }

    /// <summary>
    /// Uses the same 0.3 unit lift as SetUXPos, so defense markers sit at the same height above
    /// their card as the target marker.
    /// </summary>
    public void SetViewDefensePos(int index, Vector3 pos)
    {
        Vector3 v = pos;
        v.y += 0.3f;
        _enemy_DefenseUX[index].transform.position = v;
    }

    /// <summary>
    /// Creates every card object for both sides: player deck, opponent deck, player heroes, then
    /// opponent heroes. It expects NetGame._gm._net_dm and its library objects to exist already,
    /// because each card is parented and registered there.
    /// </summary>
    public void LoadCardObject()
    {
        LoadPlayer();
        LoadOpp();
        LoadHero();
        LoadHeroOpp();
    }

    /// <summary>
    /// Builds card objects for the deck selected by Registry._playerInfo._use_deck.
    /// </summary>
    public void LoadPlayer()
    {
        Dictionary<int, UserCard> _temp =
            new Dictionary<int, UserCard>();

        print(" use deck " + Registry._playerInfo._use_deck.ToString());

        // Only the values 0, 1 and 2 select a deck. Any other value leaves _temp empty, and no
        // player deck cards are created.
        switch (Registry._playerInfo._use_deck)
        {
            case 0:
                // Copying into _temp keeps the card-creation loop below independent of which of
                // the three deck dictionaries was chosen.
                foreach (KeyValuePair<int, UserCard> object_info in Registry._playerInfo._deck_1)
                {
                    _temp.Add(object_info.Key, object_info.Value);
                }
                break;

            case 1:
                foreach (KeyValuePair<int, UserCard> object_info in Registry._playerInfo._deck_2)
                {
                    _temp.Add(object_info.Key, object_info.Value);
                }
                break;

            case 2:
                foreach (KeyValuePair<int, UserCard> object_info in Registry._playerInfo._deck_3)
                {
                    _temp.Add(object_info.Key, object_info.Value);
                }
                break;
        }


        foreach (KeyValuePair<int, UserCard> object_info in _temp)
        {
            // 불러오기.
            string _temp_obj = string.Empty;
            GameObject _player = null;


            // The prefab is loaded only when no earlier card loaded it, so one load serves every
            // card in all four card loaders.
            if (CardObj == null)
            {
                if (Registry._assetBundleMode)
                {
                    //BattleField/card/SmallCard
                    _temp_obj = "SmallCard";
                    CardObj = Registry._BattleRes.Load(_temp_obj, typeof(GameObject)) as GameObject;
                }
                else
                {
                    //BattleField/card/SmallCard
                    _temp_obj = "BattleField/card/SmallCard";
                    CardObj = NetGame._gm.Load(_temp_obj);
                }

                if (CardObj == null)
                {
                    Debug.Log("not load object : " + gameObject.name);
                    // A failed prefab load returns from the whole method, so the rest of the deck
                    // is skipped, not just this card.
                    return;
                }
            }

            _player = Instantiate(CardObj) as GameObject;

            if (_player == null)
            {
                Debug.Log("not load object : " + gameObject.name);
                return;
            }

            RefreshShader(ref _player);

            _player.transform.parent = NetGame._gm._net_dm._Library_Player.transform;
            _player.SetActive(true);

            // Label offsets and textures are set before positioning; they depend only on the
            // card's id, not on where it is placed.
            CardObjectSetting(ref _player, object_info.Value);

            // Player cards start stacked at one library spot, (50, 13.5, -9), before any game
            // movement.
            Vector3 obj_pos = Vector3.zero;

            obj_pos.x = 50f;     //v
            obj_pos.y = 13.5f;   //h
            obj_pos.z = -9f;

            _player.transform.position = obj_pos;

            Vector3 r = Vector3.zero;

            // 360 - 42 gives 318 degrees about the x axis, the same orientation as a tilt of -42
            // degrees.
            r.x = 360 - 42;
            r.y = 0;
            r.z = 0;

            _player.transform.localEulerAngles = r;

            // Current and next position are set to the same spot, so a new card begins at rest in
            // the library.
            _player.GetComponent<Card>().SetCurPos(obj_pos);
            _player.GetComponent<Card>().SetNextPos(obj_pos, null);

            // The third argument is false for the player's own cards. LoadOpp and LoadHeroOpp pass
            // true for opponent cards.
            _player.GetComponent<Card>().SetCardUnique(
                object_info.Value.card_unique,
                object_info.Value.card_id, false);

            // The library is keyed by card_unique, which is the id later code uses to find this
            // object.
            NetGame._gm._net_dm._lib_Player.AddDic(object_info.Value.card_unique, _player);
        }
    }

    /// <summary>
    /// Same card creation as LoadPlayer, but for every entry in Registry._enemyInfo._deck. The
    /// cards go under the opponent library at (50, 0, 42) with no rotation set.
    /// </summary>
    public void LoadOpp()
    {
        foreach (KeyValuePair<int, UserCard> object_info in Registry._enemyInfo._deck)
        {
            // 불러오기.
            string _temp_obj = string.Empty;
            GameObject _opp = null;

            if (CardObj == null)
            {
                if (Registry._assetBundleMode)
                {
                    //BattleField/card/SmallCard
                    _temp_obj = "SmallCard";
                    CardObj = Registry._BattleRes.Load(_temp_obj, typeof(GameObject)) as GameObject;
                }
                else
                {
                    //BattleField/card/SmallCard
                    _temp_obj = "BattleField/card/SmallCard";
                    CardObj = NetGame._gm.Load(_temp_obj);
                }

                if (CardObj == null)
                {
                    Debug.Log("not load object : " + gameObject.name);
                    return;
                }
            }

            _opp = Instantiate(CardObj) as GameObject;

            if (_opp == null)
            {
                Debug.Log("not load object : " + gameObject.name);
                return;
            }

            RefreshShader(ref _opp);

            _opp.transform.parent = NetGame._gm._net_dm._Library_Opp.transform;
            _opp.SetActive(true);

            CardObjectSetting(ref _opp, object_info.Value);

            Vector3 obj_pos = Vector3.zero;

            obj_pos.x = 50f;
            obj_pos.y = 0;
            obj_pos.z = 42f;

            _opp.transform.position = obj_pos;

            _opp.GetComponent<Card>().SetCurPos(obj_pos);
            _opp.GetComponent<Card>().SetNextPos(obj_pos, null);
            _opp.GetComponent<Card>().SetCardUnique(
                object_info.Value.card_unique,
                object_info.Value.card_id, true);

            NetGame._gm._net_dm._lib_Opp.AddDic(object_info.Value.card_unique, _opp);
        }
    }

    /// <summary>
    /// Creates up to two player hero cards from _heroCard slots 0 and 1. A slot whose card_id or
    /// card_unique is 0 is treated as empty and skipped.
    /// </summary>
    public void LoadHero()
    {
        for (int i = 0; i < 2; i++)
        {
            if (Registry._playerInfo._heroCard[i].card_id != 0 &&
                Registry._playerInfo._heroCard[i].card_unique != 0)
            {
                // 불러오기.
                string _temp_obj = string.Empty;
                GameObject _player = null;

                if (CardObj == null)
                {
                    if (Registry._assetBundleMode)
                    {
                        //BattleField/card/SmallCard
                        _temp_obj = "SmallCard";
                        CardObj = Registry._BattleRes.Load(_temp_obj, typeof(GameObject)) as GameObject;
                    }
                    else
                    {
                        //BattleField/card/SmallCard
                        _temp_obj = "BattleField/card/SmallCard";
                        CardObj = NetGame._gm.Load(_temp_obj);
                    }

                    if (CardObj == null)
                    {
                        Debug.Log("not load object : " + gameObject.name);
                        return;
                    }
                }

                _player = Instantiate(CardObj) as GameObject;

                if (_player == null)
                {
                    Debug.Log("not load object : " + gameObject.name);
                    return;
                }

                RefreshShader(ref _player);

                // Hero cards share the player library parent, start position and tilt with deck
                // cards, and are registered in the same dictionary by card_unique.
                _player.transform.parent = NetGame._gm._net_dm._Library_Player.transform;
                _player.SetActive(true);

                CardObjectSetting(ref _player, Registry._playerInfo._heroCard[i]);

                Vector3 obj_pos = Vector3.zero;

                obj_pos.x = 50f;     //v
                obj_pos.y = 13.5f;   //h
                obj_pos.z = -9f;

                _player.transform.position = obj_pos;

                Vector3 r = Vector3.zero;

                r.x = 360 - 42;
                r.y = 0;
                r.z = 0;

                _player.transform.localEulerAngles = r;

                _player.GetComponent<Card>().SetCurPos(obj_pos);
                _player.GetComponent<Card>().SetNextPos(obj_pos, null);

                _player.GetComponent<Card>().SetCardUnique(
                    Registry._playerInfo._heroCard[i].card_unique,
                    Registry._playerInfo._heroCard[i].card_id, false);

                NetGame._gm._net_dm._lib_Player.AddDic(
                    Registry._playerInfo._heroCard[i].card_unique, _player);
            }
        }
    }

    /// <summary>
    /// Mirror of LoadHero for the opponent's two hero slots. It uses the opponent library, the (50,
    /// 0, 42) start spot and the opponent flag true.
    /// </summary>
    public void LoadHeroOpp()
    {
        for (int i = 0; i < 2; i++)
        {
            if (Registry._enemyInfo._enemy_heroCard[i].card_id != 0 &&
                Registry._enemyInfo._enemy_heroCard[i].card_unique != 0)
            {
                // 불러오기.
                string _temp_obj = string.Empty;
                GameObject _opp = null;

                if (CardObj == null)
                {
                    if (Registry._assetBundleMode)
                    {
                        //BattleField/card/SmallCard
                        _temp_obj = "SmallCard";
                        CardObj = Registry._BattleRes.Load(_temp_obj, typeof(GameObject)) as GameObject;
                    }
                    else
                    {
                        //BattleField/card/SmallCard
                        _temp_obj = "BattleField/card/SmallCard";
                        CardObj = NetGame._gm.Load(_temp_obj);
                    }

                    if (CardObj == null)
                    {
                        Debug.Log("not load object : " + gameObject.name);
                        return;
                    }
                }

                _opp = Instantiate(CardObj) as GameObject;

                if (_opp == null)
                {
                    Debug.Log("not load object : " + gameObject.name);
                    return;
                }

                RefreshShader(ref _opp);

                _opp.transform.parent = NetGame._gm._net_dm._Library_Opp.transform;
                _opp.SetActive(true);

                CardObjectSetting(ref _opp, Registry._enemyInfo._enemy_heroCard[i]);

                Vector3 obj_pos = Vector3.zero;

                obj_pos.x = 50f;
                obj_pos.y = 0;
                obj_pos.z = 42f;

                _opp.transform.position = obj_pos;

                _opp.GetComponent<Card>().SetCurPos(obj_pos);
                _opp.GetComponent<Card>().SetNextPos(obj_pos, null);
                _opp.GetComponent<Card>().SetCardUnique(Registry._enemyInfo._enemy_heroCard[i].card_unique,
                    Registry._enemyInfo._enemy_heroCard[i].card_id, true);

                NetGame._gm._net_dm._lib_Opp.AddDic(
                    Registry._enemyInfo._enemy_heroCard[i].card_unique, _opp);
            }
        }
    }

    /// <summary>
    /// Configures a card object's root renderer from the card id. The loop matches each material by
    /// its instance name and sets either a texture offset for the number labels or a texture for
    /// the frame, illustration and border. Materials with any other name are left as they are.
    /// </summary>
    public void CardObjectSetting(ref GameObject gob, UserCard info)
    {
        // This fixed offset replaces the number cell on labels that do not apply to a card: attack
        // and defense on non-creatures, and cost on mana cards.
        Vector2 _mainOffset = new Vector2(0.75f, 0);

        for (int _count = 0; _count < gob.transform.renderer.materials.Length; _count++)
        {
            // Grade and type depend only on the card id, so every iteration of the loop computes
            // the same values.
            int _grade = Registry._cardinfo.GetGrade(info.card_id);
            int _type = Registry._cardinfo.GetType(info.card_id);

            // Unity names material copies taken from renderer.materials with an " (Instance)"
            // suffix, so each comparison includes it.
            if (gob.transform.renderer.materials[_count].name == "DefValue_Label_mat (Instance)")
            {
                if (_type == (int)CardKind.Creature)
                {
                    // The creature's defense value indexes Registry._defValue to pick the label's
                    // texture offset. The value must be a valid index into that table.
                    gob.transform.renderer.materials[_count].mainTextureOffset =
                        Registry._defValue[Registry._cardinfo.GetDef(info.card_id)];
                }
                else
                {
                    gob.transform.renderer.materials[_count].mainTextureOffset = _mainOffset;
                }
            }
            else if (gob.transform.renderer.materials[_count].name == "AttValue_Label_mat (Instance)")
            {
                if (_type == (int)CardKind.Creature)
                {
                    gob.transform.renderer.materials[_count].mainTextureOffset =
                        Registry._attValue[Registry._cardinfo.GetAtt(info.card_id)];
                }
                else
                {
                    gob.transform.renderer.materials[_count].mainTextureOffset = _mainOffset;
                }
            }
            else if (gob.transform.renderer.materials[_count].name == "ManaValue_Label_mat (Instance)")
            {
                // Unlike the attack and defense labels, the cost label is replaced only for mana
                // cards; every other card type shows its cost from Registry._manaValue.
                if (_type == (int)CardKind.Mana)
                {
                    gob.transform.renderer.materials[_count].mainTextureOffset = _mainOffset;
                }
                else
                {
                    gob.transform.renderer.materials[_count].mainTextureOffset =
                        Registry._manaValue[Registry._cardinfo.GetCost(info.card_id)];
                }
            }
            else if (gob.transform.renderer.materials[_count].name == "Creature_mat (Instance)")
            {
                // 불러오기.
                string _temp_tex = string.Empty;

                // Bundle mode needs only the bare asset name, while Resources loading needs the
                // folder prefix in front of it.
                if (Registry._assetBundleMode)
                {
                    _temp_tex = string.Empty;
                }
                else
                {
                    //BattleField/card/
                    _temp_tex = "BattleField/card/";
                }

                if (_type == (int)CardKind.Creature)
                {
                    _temp_tex += "Creature";
                }
                else if (_type == (int)CardKind.Enchantment)
                {
                    _temp_tex += "Enchantment";
                }
                else if (_type == (int)CardKind.Equipment)
                {
                    _temp_tex += "Equipment";
                }
                else
                {
                    // Mana cards, and any type code outside the three named kinds, use the
                    // "opacity1" texture for this material.
                    _temp_tex += "opacity1";
                }

                Texture _temptex = null;

                if (Registry._assetBundleMode)
                {
                    _temptex = Registry._BattleRes.Load(_temp_tex, typeof(Texture)) as Texture;
                }
                else
                {
                    _temptex = Resources.Load(_temp_tex) as Texture;
                }

                // If the texture is missing, the material keeps whatever texture the prefab gave
                // it.
                if (_temptex != null)
                {
                    gob.transform.renderer.materials[_count].mainTexture = _temptex;
                }

            }
            else if (gob.transform.renderer.materials[_count].name == "Card_Illust_mat (Instance)")
            {
                // 불러오기.
                string _temp_tex = string.Empty;
                Texture _temptex = null;


                if (Registry._assetBundleMode)
                {
                    // The illustration name comes from the card table. In bundle mode it is looked
                    // up in the separate card texture bundle; otherwise it is loaded from
                    // Textures/Card.
                    _temp_tex = Registry._cardinfo.GetImage(info.card_id);
                    _temptex = Registry._CardTexture.Load(_temp_tex, typeof(Texture)) as Texture;
                }
                else
                {
                    _temp_tex = "Textures/Card/" + Registry._cardinfo.GetImage(info.card_id);
                    _temptex = Resources.Load(_temp_tex) as Texture;
                }

                if (_temptex != null)
                {
                    gob.transform.renderer.materials[_count].mainTexture = _temptex;
                }
            }
            else if (gob.transform.renderer.materials[_count].name == "CardSmall_Border_mat (Instance)")
            {
                // 불러오기.
                string _temp_tex = string.Empty;

                if (Registry._assetBundleMode)
                {
                    _temp_tex = string.Empty;
                }
                else
                {
                    //BattleField/card/
                    _temp_tex = "BattleField/card/";
                }

                // The border texture name combines grade and kind. For example, a Rare creature
                // becomes "CardSmall_Rare_Creature", and any non-creature, non-enchantment,
                // non-equipment type uses "CardSmall_Mana". Hero grade ignores the kind entirely.
                switch (_grade)
                {
                    case (int)Rating.Normal:
                        if (_type == (int)CardKind.Creature)
                        {
                            _temp_tex += "CardSmall_Normal_Creature";
                        }
                        else if (_type == (int)CardKind.Enchantment)
                        {
                            _temp_tex += "CardSmall_Normal_Enchantment";
                        }
                        else if (_type == (int)CardKind.Equipment)
                        {
                            _temp_tex += "CardSmall_Normal_Equipment";
                        }
                        else
                        {
                            _temp_tex += "CardSmall_Mana";
                        }
                        break;

                    case (int)Rating.Rare:
                        if (_type == (int)CardKind.Creature)
                        {
                            _temp_tex += "CardSmall_Rare_Creature";
                        }
                        else if (_type == (int)CardKind.Enchantment)
                        {
                            _temp_tex += "CardSmall_Rare_Enchantment";
                        }
                        else if (_type == (int)CardKind.Equipment)
                        {
                            _temp_tex += "CardSmall_Rare_Equipment";
                        }
                        else
                        {
                            _temp_tex += "CardSmall_Mana";
                        }
                        break;

                    case (int)Rating.Unique:
                        if (_type == (int)CardKind.Creature)
                        {
                            _temp_tex += "CardSmall_Unique_Creature";
                        }
                        else if (_type == (int)CardKind.Enchantment)
                        {
                            _temp_tex += "CardSmall_Unique_Enchantment";
                        }
                        else if (_type == (int)CardKind.Equipment)
                        {
                            _temp_tex += "CardSmall_Unique_Equipment";
                        }
                        else
                        {
                            _temp_tex += "CardSmall_Mana";
                        }
                        break;

                    case (int)Rating.Legendary:
                        if (_type == (int)CardKind.Creature)
                        {
                            _temp_tex += "CardSmall_Legend_Creature";
                        }
                        else if (_type == (int)CardKind.Enchantment)
                        {
                            _temp_tex += "CardSmall_Legend_Enchantment";
                        }
                        else if (_type == (int)CardKind.Equipment)
                        {
                            _temp_tex += "CardSmall_Legend_Equipment";
                        }
                        else
                        {
                            _temp_tex += "CardSmall_Mana";
                        }
                        break;

                    case (int)Rating.Hero:
                        _temp_tex += "CardSmall_Hero";
                        break;
                }

                Texture _temptex = null;

                if (Registry._assetBundleMode)
                {
                    _temptex = Registry._BattleRes.Load(_temp_tex, typeof(Texture)) as Texture;
                }
                else
                {
                    _temptex = Resources.Load(_temp_tex) as Texture;
                }

                // As with the other textures, a failed load leaves the prefab's border in place.
                if (_temptex != null)
                {
                    gob.transform.renderer.materials[_count].mainTexture = _temptex;
                }
            }
        }
    }

    /// <summary>
    /// Only acts in asset-bundle mode. For every renderer on the object and its children, it looks
    /// up each material's shader by name with Shader.Find and assigns the result. Shaders that
    /// cannot be found by name are left unchanged.
    /// </summary>
    public void RefreshShader(ref GameObject gob)
    {
        if (Registry._assetBundleMode == false)
            return;
        Transform[] _cards;

        // GetComponentsInChildren includes the object's own transform, so the root renderer is
        // refreshed as well as its children.
        _cards = gob.GetComponentsInChildren<Transform>();

        foreach (Transform trans in _cards)
        {
            if (trans.gameObject.renderer != null)
            {
                // 인스턴스화 머테리얼 / 쉐이더
                foreach (Material _material in trans.gameObject.renderer.materials)
                {
                    string _shadername = _material.shader.name;
                    Shader _shader = Shader.Find(_shadername);

                    if (_shader != null)
                    {
                        _material.shader = _shader;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys every object this scene instantiated, immediately, and clears each reference. The
    /// card objects are parented under the game manager's libraries and are not destroyed here.
    /// </summary>
    void OnDestroy()
    {
        if (_base != null)
        {
            DestroyImmediate(_base);
            _base = null;
        }
        if (_field != null)
        {
            DestroyImmediate(_field);
            _field = null;
        }

        if (_player_Plate != null)
        {
            DestroyImmediate(_player_Plate);
            _player_Plate = null;
        }

        if (_enemy_Plate != null)
        {
            DestroyImmediate(_enemy_Plate);
            _enemy_Plate = null;
        }

        if (_player_UxCard != null)
        {
            DestroyImmediate(_player_UxCard);
            _player_UxCard = null;
        }

        if (_enemy_UxCard != null)
        {
            DestroyImmediate(_enemy_UxCard);
            _enemy_UxCard = null;
        }

        // The defense clones are separate instances, so each is destroyed individually; destroying
        // _enemy_UxCard above does not remove them.
        for (int i = 0; i < 7; i++)
        {
            if (_enemy_DefenseUX[i] != null)
            {
                DestroyImmediate(_enemy_DefenseUX[i]);
                _enemy_DefenseUX[i] = null;
            }
        }
    }
}
