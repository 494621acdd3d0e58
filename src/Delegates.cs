/*
 * Declares the callback signatures the program hands between UI panels, timers, network code and
 * game screens. Each is a bare delegate type with no behaviour of its own, so its meaning comes
 * entirely from whoever stores and invokes it. UnityEngine is imported for GameObject in several
 * signatures.
 */
using System;
using UnityEngine;


public delegate void AnimationPanelClose();
public delegate void CallBackBool(bool b);
public delegate void CallBackHandle();
public delegate void CallBackInt(int i);
public delegate void CallBackString(string str);
public delegate void OnAddFriendSuccess();
public delegate void OnAvoidBattleSucess(float fTime);
public delegate void OnBeginRaidsSuccess(int time);
public delegate void OnCheckedCallBack(bool bClickSubmit);
public delegate void OnClickLadderAndLeagueCallBack(string strMatchName);
public delegate void OnCountDownZero(GameObject obj);
public delegate void OnDeleteFriendSuccess();
public delegate void OnFinishedMoviePlaying(MobileMovieTexture sender);
public delegate void OnGetAwardSuccess();
public delegate void OnGetCdkeyAwardSuccess();
public delegate void OnGetRechargeAwardSuccess(string str);
public delegate void OnGetSelectFriendInforSuccess(tagOwnFriendInfor m_tagOwnFriendInfor);
public delegate void OnGotMixSucess(int nSid);
public delegate void OnLinkClickedCallBack(GameObject senderGo);
public delegate void OnMatchScriptSuccess();
public delegate void OnMixSuccess(int nSid);
public delegate void OnPageItemCallFuc();
public delegate void OnSearchFriendSuccess();
public delegate void OnSelectedCallBack(string srcGuid, string desGuid, eVirtualBagPanelOpenEvent openEvent);
public delegate void OnSpecialTrainingSuccess();
public delegate void OnSurplusTimeCallBack(GameObject obj, long surplusTime);
/// <summary>
/// Written as UnityEngine.Object because System is also imported here, and a bare Object would be
/// ambiguous between the two namespaces.
/// </summary>
public delegate void OnTimeCallBack(UnityEngine.Object objectReferenceParameter);
public delegate void OnTrainingSuccess();
public delegate void OnUpdateDataCallback();
public delegate void OnUpdateTacticsSuccess(GameObject obj);
/// <summary>
/// MsgManager.ReceiveMsg matches this shape and is installed as the data layer's default handler,
/// while SendMsg takes one of these per outgoing message.
/// </summary>
public delegate void ReceiveFun(Connect c, object obj);
public delegate void RestMatchPanelData();
public delegate void RestVipInfoPanel();
public delegate void ShopMallSDKDataCallBack(string sdkCallBackData);
public delegate void ShowShopPrompt();
public delegate void SubimtLuckFinish();
public delegate void TimerHandle();
public delegate void UpdataPanelItem(tagChatElement element, bool shouldRemoveFirst);
