/*
 * Holds one message box's settings: display type, text, click callback, modality (default true),
 * visibility, a counting id and buy type.
 */
using UnityEngine;

public class tagUIMessageBoxInfo
{
    public MessageBoxType  typeShow;             // 互斥类型
    public string strContext;               // 信息文本
    public OnCheckedCallBack onClickChecked;// 选取回调函数
    public bool bModal = true;
    public bool bShow;                      // 是否显示对话框
    public int guid;                        // 用于确认对话框数量
    public MessageBoxBuyType buyType;          // 购买类型
}
