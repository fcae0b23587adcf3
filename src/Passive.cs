/*
 * Tracks which passive abilities a card object has, as boolean flags chosen by integer index. One
 * set of flags comes from AttachPassive and lasts until InitAllPassive clears it. A second _ex set
 * holds a single added passive that AddPassive replaces and DestroyAddPassive removes. Index 9
 * adds an Immortal component and index 12 adds a Flying component alongside the flags. Other code
 * asks about abilities through the Is getters.
 */
using UnityEngine;

public class Passive : MonoBehaviour {

    /// <summary>
    /// Base flags are set only by AttachPassive and cleared only by InitAllPassive.
    /// </summary>
    private bool _isDirectActive;
    private bool _isRegeneraion;
    private bool _isAlert;
    private bool _isMagicImmune;
    private bool _isHide;
    private bool _isTargetImmune;
    private bool _isLifeLink;
    private bool _isImmotal;
    private bool _isRuin;
    private bool _isPenetration;
    private bool _isFlying;
    private bool _isAnticraft;
    private bool _isOnlyDefence;
    private bool _isOnlyAttack;
    /// <summary>
    /// Created on demand by AttachPassive. A component already present is reused, so a repeated
    /// attach adds nothing more.
    /// </summary>
    public Flying _comp_Flying;
    public Immortal _comp_Immotal;

    /// <summary>
    /// The _ex flags cover indices 3 to 5 and 7 to 13 only. DeletePassive can turn them off again.
    /// </summary>
    private bool _isRegeneraion_ex;
    private bool _isAlert_ex;
    private bool _isMagicImmune_ex;
    private bool _isTargetImmune_ex;
    private bool _isLifeLink_ex;
    private bool _isImmotal_ex;
    private bool _isRuin_ex;
    private bool _isPenetration_ex;
    private bool _isFlying_ex;
    private bool _isAnticraft_ex;

    public Flying _comp_Flying_ex;
    public Immortal _comp_Immotal_ex;

    /// <summary>
    /// Only one added passive exists at a time. These two fields record whether there is one and
    /// which index it used.
    /// </summary>
    private bool _exist_AddPassive;
    private int _add_Passive_Index;

    void Awake()
    {
        InitAllPassive();
    }

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Indices outside 2 to 15, such as 0, 1 or 16, are ignored. Flags are only ever set here,
    /// never cleared.
    /// </summary>
    public void AttachPassive(int index)
    {
        switch(index)
        {
	    case 2 :
            _isDirectActive = true;
            break;

        case 3 :
            _isRegeneraion = true;
            break;

        case 4 :
            _isAlert = true;
            break;

        case 5 :
            _isMagicImmune = true;
            break;

        case 6 :
            _isHide = true;
            break;

        case 7 :
            _isTargetImmune = true;
            break;

        case 8 :
            _isLifeLink = true;
            break;

        case 9 :
            _isImmotal = true;
            if(_comp_Immotal == null)
            {
                _comp_Immotal = gameObject.AddComponent<Immortal>();
            }
            break;

        case 10 :
            _isRuin = true;
            break;

        case 11 :
            _isPenetration = true;
            break;

        case 12 :
            _isFlying = true;
            if(_comp_Flying == null)
            {
                _comp_Flying = gameObject.AddComponent<Flying>();
            }
            break;

        case 13 :
            _isAnticraft = true;
            break;

        case 14 :
            _isOnlyDefence = true;
            break;

        case 15 :
            _isOnlyAttack = true;
            break;
	    }
    }

    /// <summary>
    /// Indices 2, 6, 14 and 15 have no extra form here and are ignored.
    /// </summary>
    public void AttachPassive_EX(int index)
    {
        switch(index)
        {
        case 3 :
            _isRegeneraion_ex = true;
            break;
            
        case 4 :
            _isAlert_ex = true;
            break;

        case 5 :
            _isMagicImmune_ex = true;
            break;
            
        case 7 :
            _isTargetImmune_ex = true;
            break;
            
        case 8 :
            _isLifeLink_ex = true;
            break;
            
        case 9 :
            _isImmotal_ex = true;
            if(_comp_Immotal_ex == null)
            {
                _comp_Immotal_ex = gameObject.AddComponent<Immortal>();
            }
            break;
            
        case 10 :
            _isRuin_ex = true;
            break;
            
        case 11 :
            _isPenetration_ex = true;
            break;
            
        case 12 :
            _isFlying_ex = true;
            if(_comp_Flying_ex == null)
            {
                _comp_Flying_ex = gameObject.AddComponent<Flying>();
            }
            break;
            
        case 13 :
            _isAnticraft_ex = true;
            break;
        }
    }

    /// <summary>
    /// Only the _ex flags are cleared, so base passives from AttachPassive survive. For 9 and 12
    /// the added component is destroyed and its reference dropped, so a later attach makes a new
    /// one.
    /// </summary>
    public void DeletePassive(int index)
    {
        switch(index)
        {
        case 3 :
            _isRegeneraion_ex = false;
            break;
            
        case 4 :
            _isAlert_ex = false;
            break;
            
        case 5 :
            _isMagicImmune_ex = false;
            break;
            
        case 7 :
            _isTargetImmune_ex = false;
            break;
            
        case 8 :
            _isLifeLink_ex = false;
            break;
            
        case 9 :
            _isImmotal_ex = false;
            Destroy( _comp_Immotal_ex );
            _comp_Immotal_ex = null;
            break;
            
        case 10 :
            _isRuin_ex = false;
            break;
            
        case 11 :
            _isPenetration_ex = false;
            break;
            
        case 12 :
            _isFlying_ex = false;
            Destroy( _comp_Flying_ex );
            _comp_Flying_ex = null;
            break;
            
        case 13 :
            _isAnticraft_ex = false;
            break;
        }
    }

    /// <summary>
    /// For example, AddPassive(12, 5, t) followed by AddPassive(9, 7, t) first removes the extra
    /// Flying flag and its component. It then turns on the extra Immortal flag.
    /// </summary>
    public void AddPassive(int passiveIndex, int uniq, int libtype)
    {
        if(_exist_AddPassive == true)
        {
            DeletePassive( _add_Passive_Index );
            _exist_AddPassive = false;
        }

        // A zero in either argument only removes the current added passive.
        if(passiveIndex != 0 && uniq != 0)
        {
            AttachPassive_EX( passiveIndex );
            // The index is recorded even when AttachPassive_EX ignored it, such as 6. Removing it
            // later then changes nothing.
            _add_Passive_Index = passiveIndex;
            _exist_AddPassive = true;
            // The Card component on the same object is given uniq and libtype through
            // MemoryBuffCard.
            transform.GetComponent<Card>().MemoryBuffCard(uniq, libtype);
        }

    }

    /// <summary>
    /// Removes the added passive without attaching a replacement.
    /// </summary>
    public void DestroyAddPassive()
    {
        if(_exist_AddPassive == true)
        {
            DeletePassive( _add_Passive_Index );
            _exist_AddPassive = false;
        }
    }

    public bool IsDirectActive()
    {
        return _isDirectActive;
    }

    public bool IsRegeneration()
    {
        return _isRegeneraion;
    }

    public bool IsAlert()
    {
        return _isAlert;
    }

    public bool IsMagicImmune()
    {
        return _isMagicImmune;
    }

    public bool IsHide()
    {
        return _isHide;
    }

    public bool IsTargetImmune()
    {
        return _isTargetImmune;
    }

    public bool IsLifeLink()
    {
        return _isLifeLink;
    }

    public bool IsImmotal()
    {
        return _isImmotal;
    }

    public bool IsRuin()
    {
        return _isRuin;
    }

    public bool IsPenetration()
    {
        return _isPenetration;
    }

    public bool IsFlying()
    {
        return _isFlying;
    }

    public bool IsAntiAircraft()
    {
        return _isAnticraft;
    }

    public bool IsOnlyDefence()
    {
        return _isOnlyDefence;
    }

    public bool IsOnlyAttack()
    {
        return _isOnlyAttack;
    }

    /// <summary>
    /// The _EX getters report only the added passive, separately from the base flags above.
    /// </summary>
    public bool IsRegeneration_EX()
    {
        return _isRegeneraion_ex;
    }

    public bool IsAlert_EX()
    {
        return _isAlert_ex;
    }
    
    public bool IsMagicImmune_EX()
    {
        return _isMagicImmune_ex;
    }
    
    public bool IsTargetImmune_EX()
    {
        return _isTargetImmune_ex;
    }
    
    public bool IsLifeLink_EX()
    {
        return _isLifeLink_ex;
    }
    
    public bool IsImmotal_EX()
    {
        return _isImmotal_ex;
    }
    
    public bool IsRuin_EX()
    {
        return _isRuin_ex;
    }
    
    public bool IsPenetration_EX()
    {
        return _isPenetration_ex;
    }
    
    public bool IsFlying_EX()
    {
        return _isFlying_ex;
    }
    
    public bool IsAntiAircraft_EX()
    {
        return _isAnticraft_ex;
    }

    /// <summary>
    /// Flags and the added-passive record are reset, but any Flying or Immortal component already
    /// added is left on the object.
    /// </summary>
    public void InitAllPassive()
    {
        _isDirectActive = false;
        _isRegeneraion = false;
        _isAlert = false;
        _isMagicImmune = false;
        _isHide = false;
        _isTargetImmune = false;
        _isLifeLink = false;
        _isImmotal = false;
        _isRuin = false;
        _isPenetration = false;
        _isFlying = false;
        _isAnticraft = false;
        _isOnlyDefence = false;
        _isOnlyAttack = false;

        _isRegeneraion_ex = false;
        _isAlert_ex = false;
        _isMagicImmune_ex = false;
        _isTargetImmune_ex = false;
        _isLifeLink_ex = false;
        _isImmotal_ex = false;
        _isRuin_ex = false;
        _isPenetration_ex = false;
        _isFlying_ex = false;
        _isAnticraft_ex = false;

        _exist_AddPassive = false;
        _add_Passive_Index = 0;
    }
}
