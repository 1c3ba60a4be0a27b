/*
 * Builds the analytics listener as an AnalyticsListenersCompact with one UnityAnalyticsListener
 * added, returned as a single IAnalyticsListener.
 */
using UnityEngine;  
	
namespace CustomAnalytics  
{  
	public class AnalyticsListenerFactory
	{
        static public IAnalyticsListener Create()
        {
            var analyticsListenersCompact = new AnalyticsListenersCompact();
            analyticsListenersCompact.AddListener(new UnityAnalyticsListener());

            return analyticsListenersCompact;
        }
	}  
}  
