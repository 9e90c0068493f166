using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    // What a scene file would hold, made in code: objects, their components and the inspector's calls.
    static class Build
    {
        public static GameObject Obj(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        public static Sprite Sprite(string name)
        {
            return new Sprite { name = name };
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            Text label = Add<Text>(name, parent);
            label.text = text;
            return label;
        }

        public static Image Img(string name, Transform parent, string sprite = null, bool active = true)
        {
            Image image = Add<Image>(name, parent, active);
            image.sprite = sprite == null ? null : Sprite(sprite);
            return image;
        }

        // A button with its image, the click sound where the scene has sound, and the inspector's call.
        public static Button Btn(string name, Transform parent, UnityAction onClick = null, bool active = true, bool sound = true)
        {
            Image image = Img(name, parent, null, active);
            Button button = image.gameObject.AddComponent<Button>();
            if (sound)
            {
                image.gameObject.AddComponent<OnClickSound>();
            }
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        public static InputField Input(string name, Transform parent)
        {
            return Add<InputField>(name, parent);
        }
    }
}
