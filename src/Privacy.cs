/*
 * Privacy prompt: Accept stores a PlayerPrefs flag, destroys the prompt and starts the game; the
 * link button opens the policy page.
 */
using System;
using UnityEngine;

public class Privacy : MonoBehaviour
{
    public Action onComplete = null;

    public void ClickBtnAccept()
    {
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        Destroy(gameObject);

        GameController gameController = SingletonBehaviour<GameController>.Instance();
        gameController.Begin();
    }

    public void ClickBtnLink()
    {
        Application.OpenURL("https://static.policyhost.example/privacypolicy/en/privacypolicy.html");
    }
}
