using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZalviLio
{
    public class MMNotification : MonoBehaviour
    {
        public GameObject panel;
        public Text textContent;
        public Button buttonYes;
        public Text textYes;
        public Button buttonNo;
        public Text textNo;

        Action onYes;

        void Start()
        {
            buttonYes.onClick.AddListener(Yes);
            buttonNo.onClick.AddListener(No);
        }

        public static MMNotification ShowConfirm()
        {
            return Show(true);
        }

        public static MMNotification ShowPopup()
        {
            return Show(false);
        }

        static MMNotification Show(bool hasNo)
        {
            MMNotification notification = FindObjectOfType<MMNotification>();
            notification.panel.SetActive(true);
            notification.buttonNo.gameObject.SetActive(hasNo);
            return notification;
        }

        public void SetupContent(string content, string yes, string no = null, Action onYes = null)
        {
            textContent.text = content;
            textYes.text = yes;
            textNo.text = no;
            this.onYes = onYes;
        }

        void Yes()
        {
            panel.SetActive(false);
            if (onYes != null)
            {
                onYes();
            }
        }

        void No()
        {
            panel.SetActive(false);
        }
    }
}
