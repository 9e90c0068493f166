using UnityEngine;
using UnityEngine.UI;

namespace LanletecLibrary
{
    public class PanelCreateController : MonoBehaviour
    {
        public InputField inputWidth;
        public InputField inputHeight;
        public Button buttonCreate;
        BlockEditorManager manager;

        void Start()
        {
            manager = FindObjectOfType<BlockEditorManager>();
            buttonCreate.onClick.AddListener(OnClickCreate);
        }

        void OnClickCreate()
        {
            int width, height;
            if (int.TryParse(inputWidth.text, out width) && int.TryParse(inputHeight.text, out height))
            {
                manager.CreateLevel(width, height);
                gameObject.SetActive(false);
            }
        }
    }
}
