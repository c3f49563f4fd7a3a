/*
 * Lets the player fight this enemy. GoEvent refuses with an info-bar message when the attached
 * PELBERIAEnemy says the player cannot win. Otherwise it starts the battle, either at once or
 * after the start dialog through dialogOverEvent. Fight adds the enemy's exp and coin to the
 * current save. It then either removes the enemy (Die) or loads the over scene (GameOver), at once
 * or when the over dialog ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class EventEnemy : EventBase
{
    public string startDialogName;
    public string overDialogName;
    public bool gameOver;
	public override void GoEvent ()
    {
        if (!CanDefeat())
        {
            UIManager.Instance.ShowInfoBar("无法击败");
            return;
        }
        if (startDialogName != "")
        {
            // Clearing the listeners first makes StartBattle the only handler when this dialog
            // ends, so handlers left by earlier events do not also run.
            PELBERIADialog.Instance.dialogOverEvent.RemoveAllListeners();
            PELBERIADialog.Instance.StartDialog(startDialogName);
            PELBERIADialog.Instance.dialogOverEvent.AddListener(StartBattle);
        }
        else
        {
            // Without a start dialog, the battle starts at once with the first child sprite and
            // this object's PELBERIAEnemy.
            BattleManager.Instance.StartBattle(GetComponentInChildren<SpriteRenderer>().sprite, GetComponent<PELBERIAEnemy>());
        }

      
    }

    private bool CanDefeat()
    {
        return GetComponent<PELBERIAEnemy>().PlayerCanBeat();
    }

    IEnumerator FightCoroutine()
    {
        // Rewards go into the save before any dialog or branch, so they are granted even when
        // gameOver sends the player to the over scene.
        SaveManager.Instance.nowSave.exp += GetComponent<PELBERIAEnemy>().exp;
        SaveManager.Instance.nowSave.coin += GetComponent<PELBERIAEnemy>().coin;

        if (overDialogName != "")
        {
            // StartDialog is called after the listener is attached, so the chosen ending is in
            // place however soon the dialog finishes.
            PELBERIADialog.Instance.dialogOverEvent.RemoveAllListeners();
            if (gameOver == true)
            {
                PELBERIADialog.Instance.dialogOverEvent.AddListener(GameOver);
            }
            else
            {
                PELBERIADialog.Instance.dialogOverEvent.AddListener(Die);
            }
            PELBERIADialog.Instance.StartDialog(overDialogName);
        }
        else
        {
            if (gameOver == true)
            {
                GameOver();
            }
            else
            {
                Die();
            }
        }
        yield return new WaitForEndOfFrame();
    }

    public void StartBattle()
    {
        BattleManager.Instance.StartBattle(GetComponentInChildren<SpriteRenderer>().sprite, GetComponent<PELBERIAEnemy>());
    }

    public void Fight()
    {
        StartCoroutine(FightCoroutine());
    }

    public void Die()
    {
        // Die reads coin and exp only to build the message; FightCoroutine has already added them
        // to the save.
        GetComponent<PELBERIAItem>().Disappear();
        int coin = GetComponent<PELBERIAEnemy>().coin;
        int exp = GetComponent<PELBERIAEnemy>().exp;

        UIManager.Instance.ShowInfoBar("金币+"+coin+" 经验+"+exp);
    }

    public void GameOver()
    {
        SceneManager.LoadScene("over");
    }
}
