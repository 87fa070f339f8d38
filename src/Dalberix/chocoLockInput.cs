/*
 * Holds a single named input lock, mirrored into a PlayerPrefs entry, that one caller at a time
 * can take. The checks also count input as locked while the plugin web view is shown or the
 * child-security screen is visible, and the holder of the key sees itself as unlocked.
 */
using UnityEngine;

namespace Dalberix
{
    public static class chocoLockInput
    {
        const string kChocoLockPlayerPrefKey = "choco_input";
        // ---------------------------------------------------------
        // ---------------------------------------------------------
        static string s_LockKey = string.Empty;
        static chocoLockInput()
        {
            // Runs on first use of the class, so a lock saved in PlayerPrefs by an earlier session
            // is dropped rather than carried over.
            PlayerPrefs.DeleteKey (kChocoLockPlayerPrefKey);
            s_LockKey = string.Empty;
        }

        // ---------------------------------------------------------
        // ---------------------------------------------------------
        public static bool Lock(string lockKey)
        {
            // First caller wins; a second Lock, even with the same key, returns false until
            // Unlock.
            if (string.IsNullOrEmpty(s_LockKey))
            {
                PlayerPrefs.SetString(kChocoLockPlayerPrefKey, lockKey);
                s_LockKey = lockKey;

                return true;
            }

            return false;
        }

        // ---------------------------------------------------------
        // ---------------------------------------------------------
        public static void Unlock(string lockKey)
        {
            // Only the holder's key releases the lock; other keys are ignored.
            if(s_LockKey == lockKey)
            {
                PlayerPrefs.DeleteKey(kChocoLockPlayerPrefKey);
                s_LockKey = string.Empty;
            }
        }

        // ---------------------------------------------------------
        // ---------------------------------------------------------
        public static bool isLockedForKey(string lockKey = "")
        {
            // Example: with "menu" held, isLockedForKey("menu") is false and isLockedForKey() is
            // true, unless the web view or child security is up, which locks every key.
            return chocoPlugins.Instance().isWebViewDisplayed() || chocoChildSecurity.IsVisible() || ( !string.IsNullOrEmpty(s_LockKey) && s_LockKey != lockKey);
        }
        // ---------------------------------------------------------
        // ---------------------------------------------------------
        public static bool isUnlockedForKey(string lockKey = "")
        {
            return !isLockedForKey (lockKey);
        }
        // ---------------------------------------------------------
        // ---------------------------------------------------------
        public static bool isUnlocked()
        {
            // Stricter than isUnlockedForKey: any held key counts as locked, even for its holder.
            return !chocoPlugins.Instance ().isWebViewDisplayed () && 
                !chocoChildSecurity.IsVisible () && 
                string.IsNullOrEmpty (s_LockKey);
        }

        // ---------------------------------------------------------
        // ---------------------------------------------------------
        public static string GetLockKey()
        {
            return s_LockKey;
        }
    }
}
