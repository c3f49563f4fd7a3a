/*
 * Shows a dialog box that types out lines from a text resource one character at a time.
 * StartDialog loads the lines and starts typing, and NextSentence steps through them. SkipDialog,
 * or running past the last line, hides the box and raises dialogOverEvent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PELBERIADialog : MonoBehaviour {
    public static PELBERIADialog Instance;
    public float typingSpeed = 0.02f;
    public Text textDisplay;
    public string[] sentences;
    private int index;

    public GameObject dialog;

    [HideInInspector]
    public UnityEvent dialogOverEvent;

    private void Awake() {
        Instance = this;
        dialogOverEvent = new UnityEvent();
    }

    /// <summary>
    /// Plays the button sound once, then appends one character every typingSpeed seconds, so a
    /// 10-character line at 0.02 takes about 0.2 seconds.
    /// </summary>
    private IEnumerator Type() {
        AudioManager.Instance.PlaySound(AudioManager.Instance.button);
        foreach (char letter in sentences[index].ToCharArray()) {
            textDisplay.text += letter;
            yield return new WaitForSeconds(typingSpeed);
        }
    }

    public void NextSentence() {
        StopAllCoroutines();



        if (index < sentences.Length - 1) {
            index++;
            textDisplay.text = "";
            StartCoroutine(Type());
        } else {
            dialog.SetActive(false);
            if (dialogOverEvent != null) {
                dialogOverEvent.Invoke();
            }
        }
    }

    public void StartDialog(string sentence) {
        StopAllCoroutines();
        index = 0;
        textDisplay.text = "";
        dialog.SetActive(true);
        sentences = Resources.Load<TextAsset>("Dialog/" + sentence).text.Split('\n');
        StartCoroutine(Type());
    }

    public void SkipDialog() {
        StopAllCoroutines();

        dialog.SetActive(false);
        if (dialogOverEvent != null) {
            dialogOverEvent.Invoke();
        }
    }
}
