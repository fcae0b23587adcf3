/*
 * Fills a shop item popup with the icon, price, name and description of one card pack entry, and
 * forwards buy and close clicks to the current lobby stage. Child widgets are looked up by
 * GameObject name on first use, so an init call does not depend on Start having run.
 * InitSelectItem and InitSelectItemPack follow the same steps and differ only in which
 * Registry._cardpack getters they read. The type and index given to either init call are stored so
 * that ClickBuy can hand them back unchanged.
 */
using UnityEngine;

public class UIShop_ItemPopup : MonoBehaviour 
{
    int             _shop_type;
    int             _shop_item_index;

    GameObject      _icon_Image;
    GameObject      _payBG;
    GameObject      _price_Label;
    GameObject      _name_Label;
    GameObject      _desc_Label;        


    void Start()
    {

    }
    void Update()
    {

    }

    /// <summary>
    /// Walks every Transform under this object, the object itself included, and caches the five
    /// widgets by exact name. A name that is not found leaves its field null.
    /// GetComponentsInChildren without an argument skips inactive children, so each widget must be
    /// active when this runs.
    /// </summary>
    public void SettingObject()
    {
        Transform[] childObjArray = gameObject.GetComponentsInChildren<Transform>();

        for (int i = 0; i < childObjArray.Length; i++)
        {
            if (childObjArray[i].gameObject.name == "PopupItemIcon")
            {
                _icon_Image = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "PriceBG")
            {
                _payBG = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "Price_Label")
            {
                _price_Label = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "ItemName_Label")
            {
                _name_Label = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "Descrip_Label")
            {
                _desc_Label = childObjArray[i].gameObject;
            }
        }
    }

    public void InitSelectItem(int type, int index)
    {
        _shop_type = type;
        _shop_item_index = index;


        // If any widget is missing, a fresh search runs. The first init call therefore resolves
        // the references lazily, and later calls reuse them.
        if (_icon_Image == null ||
            _payBG == null ||
            _price_Label == null ||
            _name_Label == null ||
            _desc_Label == null)
        {
            SettingObject();
        }


        string icon = Registry._cardpack.GetIcon(_shop_item_index);
        _icon_Image.GetComponent<UISprite>().spriteName = icon;

        int stonePrice = Registry._cardpack.GetStonePrice(_shop_item_index);
        int gemPrice = Registry._cardpack.GetGemPrice(_shop_item_index);

        // The stone price wins when it is positive, and the gem price is used only when the stone
        // price is zero or below. If neither price is positive, moneyType stays 0 and the stone
        // icon is shown with a price of 0.
        int moneyType = 0;
        if (stonePrice > 0)
        {
            moneyType = 0;
        }
        else if (gemPrice > 0)
        {
            moneyType = 1;
        }

        if (moneyType == 0)
        {
            _payBG.GetComponent<UISprite>().spriteName = "icn_stones_28x28";
            // The n0 format adds group separators and no decimals under the current culture, so
            // 12500 becomes "12,500".
            string stonePriceString = string.Format("{0:n0}", stonePrice);
            _price_Label.GetComponent<UILabel>().text = stonePriceString;
        }
        else if (moneyType == 1)
        {
            _payBG.GetComponent<UISprite>().spriteName = "icn_cash_28x28";
            string gemPriceString = string.Format("{0:n0}", gemPrice);
            _price_Label.GetComponent<UILabel>().text = gemPriceString;
        }

        string name = Registry._cardpack.GetName(_shop_item_index);
        _name_Label.GetComponent<UILabel>().text = name;

        string desc = Registry._cardpack.GetDescript(_shop_item_index);
        _desc_Label.GetComponent<UILabel>().text = desc;

    }

    /// <summary>
    /// Follows the same steps as InitSelectItem, but reads the item-side getters (file, item
    /// prices, item name and pack description) for the given index.
    /// </summary>
    public void InitSelectItemPack(int type, int index)
    {
        _shop_type = type;
        _shop_item_index = index;


        if (_icon_Image == null ||
            _payBG == null ||
            _price_Label == null ||
            _name_Label == null ||
            _desc_Label == null)
        {
            SettingObject();
        }


        string icon = Registry._cardpack.GetItemFile(_shop_item_index);
        _icon_Image.GetComponent<UISprite>().spriteName = icon;

        int stonePrice = Registry._cardpack.GetItemStonePrice(_shop_item_index);
        int gemPrice = Registry._cardpack.GetItemGemPrice(_shop_item_index);

        int moneyType = 0;
        if (stonePrice > 0)
        {
            moneyType = 0;
        }
        else if (gemPrice > 0)
        {
            moneyType = 1;
        }

        if (moneyType == 0)
        {
            _payBG.GetComponent<UISprite>().spriteName = "icn_stones_28x28";
            string stonePriceString = string.Format("{0:n0}", stonePrice);
            _price_Label.GetComponent<UILabel>().text = stonePriceString;
        }
        else if (moneyType == 1)
        {
            _payBG.GetComponent<UISprite>().spriteName = "icn_cash_28x28";
            string gemPriceString = string.Format("{0:n0}", gemPrice);
            _price_Label.GetComponent<UILabel>().text = gemPriceString;
        }

        string name = Registry._cardpack.GetItemName(_shop_item_index);
        _name_Label.GetComponent<UILabel>().text = name;

        string desc = Registry._cardpack.GetItemPackDescript(_shop_item_index);
        _desc_Label.GetComponent<UILabel>().text = desc;

    }

    /// <summary>
    /// Casts the current outgame stage component to StageLobby and passes back the type and index
    /// stored by the last init call.
    /// </summary>
    public void ClickBuy()
    {
        StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
        stageLobby.ClickItemPopup_Buy(_shop_type, _shop_item_index);
    }

    public void ClickClose()
    {
        StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
        stageLobby.ClickItemPopup_Close();
    }
}
