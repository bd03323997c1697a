/*
 * Supplies a fixed Facebook app identifier through a static read-only property.
 */
using UnityEngine;

public class FBSetting {
    // User define value ==============================
    public static string AppId {
        get {
            // No setter or backing field exists, so callers always receive this literal.
            return "YOUR_FACEBOOK_APP_ID";
        }
    }
}
