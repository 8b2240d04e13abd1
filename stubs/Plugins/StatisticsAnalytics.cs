// Stand-in of the analytics SDK: no analytics service runs here, so each event is logged.
using UnityEngine;

public static class StatisticsAnalytics
{
    public static void CustomEvent(string eventName)
    {
        Debug.Log("Analytics event: " + eventName);
    }

    public static void ChargeRequest(string orderId, string productId, double gross, string currencyCode, int gold)
    {
        Debug.LogFormat("Analytics charge request: {0} {1} {2} {3} {4}", orderId, productId, gross, currencyCode, gold);
    }

    public static void ChargeSuccess(string orderId)
    {
        Debug.Log("Analytics charge success: " + orderId);
    }
}
