/*
 * Shows the login panel on start. When no nickname is saved, it writes a random guest name into
 * the nickname text and saves it to PlayerPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace FENTEDOR
{
    public class MainMenu : MonoBehaviour
    {
        [SerializeField]
        GameObject panelLogin;

        [Space(20)]
        [SerializeField]
        Text tNickname;

        [SerializeField]
        Text tNicknamePlaceholder;

        public static MainMenu s;

        void Awake()
        {
            s = this;
        }

        void Start()
        {
            panelLogin.SetActive(true);
            var nickname = PlayerPrefs.GetString("nickname");
            if (nickname.Length == 0)
            {
                // The upper bound of Random.Range for ints is exclusive, so guest numbers run from
                // 1000 to 9998.
                tNickname.text = "Guest " + UnityEngine.Random.Range(1000, 9999);
                updateClientNickname();
            }

            tNicknamePlaceholder.text = nickname;
        }

        public void updateClientNickname()
        {
            Invoke("doUpdateClientNickname", 0);
        }

        void doUpdateClientNickname()
        {
            PlayerPrefs.SetString("nickname", tNickname.text);
        }
    }
}
