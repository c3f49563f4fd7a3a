/*
 * Opens a door when the save holds the matching key, spending one key, reporting it in the info
 * bar and destroying the door object. Iron doors open without a key, and special doors never open
 * through this path.
 */
using UnityEngine;

public class EventDoor : EventBase {

    public KeyType keyType;

    public override void GoEvent()
    {
        // The first switch only decides whether the door can open; keys are spent in the second,
        // so nothing is taken from a locked attempt.
        bool open = false;
        switch (keyType)
        {
            case KeyType.yellow:
                if(SaveManager.Instance.nowSave.key_yellow > 0)
                {
                    open = true;
                }
                break;
            case KeyType.blue:
                if (SaveManager.Instance.nowSave.key_blue > 0)
                {
                    open = true;
                }
                break;
            case KeyType.red:
                if (SaveManager.Instance.nowSave.key_red > 0)
                {
                    open = true;
                }
                break;
            case KeyType.iron:
                open = true;
                break;
            case KeyType.special:
                open = false;
                break;
        }


        if (open)
        {
            switch (keyType)
            {
                case KeyType.yellow:
                    SaveManager.Instance.nowSave.key_yellow--;
                    UIManager.Instance.UpdatePlayerInfo();
                    UIManager.Instance.ShowInfoBar("黄钥匙-1");
                    break;
                case KeyType.blue:
                    SaveManager.Instance.nowSave.key_blue--;
                    UIManager.Instance.UpdatePlayerInfo();
                    UIManager.Instance.ShowInfoBar("蓝钥匙-1");
                    break;
                case KeyType.red:
                    SaveManager.Instance.nowSave.key_red--;
                    UIManager.Instance.UpdatePlayerInfo();
                    UIManager.Instance.ShowInfoBar("红钥匙-1");
                    break;
                case KeyType.iron:
                    break;
            }

            // A PELBERIAItem on the same object is told to disappear before the object is
            // destroyed.
            var item = GetComponent<PELBERIAItem>();
            if(item != null)
            {
                item.Disappear();
            }
            // Destroy takes effect at the end of the frame, so the sound call below still runs,
            // and PlayClipAtPoint plays from its own object.
            Destroy(gameObject);
            AudioManager.Instance.PlaySound(AudioManager.Instance.openDoor);
        }
        else
        {
            // Special doors get a cannot-open message, and all others a not-enough-keys message.
            if (keyType == KeyType.special)
            {
                UIManager.Instance.ShowInfoBar("无法打开");
            }
            else
            {
                UIManager.Instance.ShowInfoBar("钥匙不足!");
            }
        }
    }
}
