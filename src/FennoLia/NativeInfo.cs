/*
 * A static bridge from C# to the Java classes LifecycleListener and EventGenerator, called through
 * Unity's AndroidJavaClass. StartApp, which ResumeApp also runs, reports application start with
 * the current activity and creates the shared EventGenerator handle; PauseApp reports stop. Each
 * event method forwards its arguments to one static EventGenerator method, but only once that
 * handle exists, so events sent before StartApp are dropped without a log. Every Java call sits in
 * a try block whose exceptions go to amLogger rather than to the caller.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

namespace FennoLia
{
    public class NativeInfo
    {
        /// <summary>
        /// Null until StartApp creates it. Every event method checks it first, and nothing in this
        /// class resets it.
        /// </summary>
        private static AndroidJavaClass eventGenerator;

        /// <summary>
        /// Logger obtained with the "NativeInfo: " string and used by every catch block in this
        /// class.
        /// </summary>
        private static AMLogging.AMLogger amLogger = AMLogging.AMLogger.GetInstance("NativeInfo: ");
        private static string appId = string.Empty;
        private static string statUrl = string.Empty;
        private static string deviceInfo = string.Empty;
        private static string geoInfo = string.Empty;
        private static string appInfo = string.Empty;
        private static string payment = string.Empty;
        private static List<string> ALLOWED_TYPES_OF_PAYMENT = new List<string>();

        /// <summary>
        /// Stores both values as given, with no check.
        /// </summary>
        public static void SetParams(string _appID, string _payment)
        {
            appId = _appID;
            payment = _payment;
        }

        public static void StartApp()
        {

            try
            {
                // If reading the activity throws, control jumps to the catch and
                // onApplicationStart is not called.
                AndroidJavaObject currentActivity = null;
                // The using block disposes only the UnityPlayer class handle; the activity object
                // it returned is kept for the call below.
                using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    if (unityPlayerClass != null)
                        currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
                }
                AndroidJavaClass lifecycleListener = new AndroidJavaClass("com.am.analytics.LifecycleListener");
                if (lifecycleListener != null)
                {
                    // The activity is the only argument the Java side receives.
                    lifecycleListener.CallStatic("onApplicationStart", currentActivity);
                    lifecycleListener.Dispose();
                }
            }
            catch (Exception e)
            {
                if (amLogger != null)
                    amLogger.LogException(e);
            }

            // A separate try block, so a failure in the lifecycle call above still lets the event
            // handle be created.
            try
            {
                // Made once and kept. ResumeApp also calls this, so each resume repeats
                // onApplicationStart.
                if (eventGenerator == null)
                    eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
            }
            catch (Exception e)
            {
                if (amLogger != null)
                    amLogger.LogException(e);
            }
        }

        /// <summary>
        /// Makes and disposes a fresh class handle on each call. It leaves eventGenerator as it is,
        /// so events keep being forwarded after a pause.
        /// </summary>
        public static void PauseApp()
        {
            try
            {
                AndroidJavaClass pluginClass = new AndroidJavaClass("com.am.analytics.LifecycleListener");
                if (pluginClass != null)
                {
                    pluginClass.CallStatic("onApplicationStop");
                    pluginClass.Dispose();
                }
            }
            catch (Exception e)
            {
                if (amLogger != null)
                    amLogger.LogException(e);
            }
        }

        public static void ResumeApp()
        {
            StartApp();
        }

        /// <summary>
        /// Returns what SetParams stored, or an empty string before any call; the other getters
        /// likewise return their fields as held.
        /// </summary>
        public static string GetAppID()
        {
            return appId;
        }

        public static string GetURL()
        {
            return statUrl;
        }

        public static string GetDeviceInfo()
        {
            return deviceInfo;
        }

        public static string GetGeoInfo()
        {
            return geoInfo;
        }

        public static string GetAppInfo()
        {
            return appInfo;
        }

        /// <summary>
        /// Sends the scene id and name to generateStartSceneEvent in that order; without a handle
        /// the call is skipped.
        /// </summary>
        public static void startScene(int sceneID, string sceneName)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    eventGenerator.CallStatic("generateStartSceneEvent", sceneID, sceneName);
                }
                catch (Exception e)
                {
                    // Java-side failures are logged and swallowed here as in every event method,
                    // so callers never see them.
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        /// <summary>
        /// Sends the button name as the only argument.
        /// </summary>
        public static void buttonClick(string buttonName)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    eventGenerator.CallStatic("generateButtonClickEvent", buttonName);
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        /// <summary>
        /// Passes name then volume, in the same order as this method's parameters.
        /// </summary>
        public static void lootAppend(string name, int volume)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    eventGenerator.CallStatic("generateLootAppendEvent", name, volume);
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        public static void lootConsume(string name, int volume, string target)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    // The Java method receives name, target, volume in that order, unlike this
                    // method's parameters, where volume comes second.
                    eventGenerator.CallStatic("generateLootConsumeEvent", name, target, volume);
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        /// <summary>
        /// startLevel, levelWin and levelLose each pass the level name and then the mode to their
        /// own Java method.
        /// </summary>
        public static void startLevel(string name, string mode)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    eventGenerator.CallStatic("generateStartLevelEvent", name, mode);
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        public static void levelWin(string name, string mode)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    eventGenerator.CallStatic("generateWinLevelEvent", name, mode);
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        /// <summary>
        /// Sends only the mode, with no level name.
        /// </summary>
        public static void gameOver(string mode)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    eventGenerator.CallStatic("generateGameOverEvent", mode);
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        public static void levelLose(string name, string mode)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    eventGenerator.CallStatic("generateLevelLoseEvent", name, mode);
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        /// <summary>
        /// The Java method is called with no arguments.
        /// </summary>
        public static void inappShopButtonClick()
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    eventGenerator.CallStatic("generateInAppShopButtonClickEvent");
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        /// <summary>
        /// Passes the name first and the item id second.
        /// </summary>
        public static void inappItemButtonClick(string name, string inappItemID)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    eventGenerator.CallStatic("generateInAppItemButtonClickEvent", name, inappItemID);
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        /// <summary>
        /// This method and the failed, cancelled and refunded reports each send only the item id,
        /// each to a different Java method.
        /// </summary>
        public static void inappPurchaseCompleted(string inappItemID)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    eventGenerator.CallStatic("generateInAppPurchaseCompletedEvent", inappItemID);
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        public static void inappPurchaseFailed(string inappItemID)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    eventGenerator.CallStatic("generateInAppPurchaseFailedEvent", inappItemID);
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        public static void inappPurchaseCancelled(string inappItemID)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    // The Java method name is spelled with "Canceled", one l, unlike this method's
                    // name.
                    eventGenerator.CallStatic("generateInAppPurchaseCanceledEvent", inappItemID);
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        public static void inappPurchaseRefunded(string inappItemID)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    eventGenerator.CallStatic("generateInAppPurchaseRefundedEvent", inappItemID);
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        /// <summary>
        /// Sends a bool result instead of an item id.
        /// </summary>
        public static void inappPurchaseRestored(bool result)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    eventGenerator.CallStatic("generateInAppPurchaseRestoredEvent", result);
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }

        /// <summary>
        /// Passes the data string through unchanged; this class does not parse or check it.
        /// </summary>
        public static void Custom(string data)
        {
            if (eventGenerator != null)
            {
                try
                {
                    if (eventGenerator == null)
                        eventGenerator = new AndroidJavaClass("com.am.analytics.EventGenerator");
                    eventGenerator.CallStatic("generateCustomEvent", data);
                }
                catch (Exception e)
                {
                    if (amLogger != null)
                        amLogger.LogException(e);
                }
            }
        }
    }
}
