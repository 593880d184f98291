using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A shown window. Its init values go into the children named after their keys; it closes with its
/// close and OK buttons or the back key, and then calls onClose with its data.
/// </summary>
public class WindowBase : MonoBehaviour
{
    public WindowData data;

    private void OnWindowShow()
    {
        Dictionary<string, string> init_values = data.parametrs as Dictionary<string, string>;
        if (init_values == null)
        {
            return;
        }

        foreach (Transform child in gameObject.GetComponentsInChildren<Transform>(true))
        {
            string value;
            if (!init_values.TryGetValue(child.name, out value))
            {
                continue;
            }

            UILabel label = child.GetComponent<UILabel>();
            if (label != null)
            {
                label.text = value;
            }

            UITextureDownloader texture = child.GetComponent<UITextureDownloader>();
            if (texture != null)
            {
                texture.texture_name = value;
                texture.Download();
            }

            UISprite sprite = child.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }

    public void hide()
    {
        if (!WindowManager.windows.Remove(this))
        {
            return;
        }

        Destroy(gameObject);
        if (data.onClose != null)
        {
            data.onClose(data);
        }
    }

    private void on_button_close()
    {
        data.returnParametrs = false;
        hide();
    }

    private void on_button_ok()
    {
        data.returnParametrs = true;
        hide();
    }
}
