/*
 * Plain data holder bundling a card, its type, a selection callback and its opening context.
 */
using UnityEngine;   

public class tagBigCardsElement
{
    public Cards cards=null;
    public eCardsType cardsType;
    public OnSelectedCallBack callBackSelected;
    public eVirtualBagPanelOpenEvent openEvent;
    public string openedPanelName;
};
