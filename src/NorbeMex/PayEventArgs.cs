/*
 * Event arguments reporting a payment's product and order ids, completion and success flags,
 * result message and finish reason.
 */
using UnityEngine;

namespace NorbeMex{
public class PayEventArgs : MEventArgs {
    public string  productId;
    public string  orderId;
    public bool    isFinish;
    public bool    isSucceed;
    public string  resultMessage;
    public EXYPayFinishReason finishReason;
}
}
