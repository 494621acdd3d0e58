/*
 * Event payload passed through EventServer with one recharge flag.
 */
using UnityEngine;

public class tagEntityRechargeSuccessEvent : tagBaseEvent
{
    public bool bRecharge;
}
