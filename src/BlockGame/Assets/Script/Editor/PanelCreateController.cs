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
            manager.CreateLevel(int.Parse(inputWidth.text), int.Parse(inputHeight.text));
            gameObject.SetActive(false);
        }
    }
}
