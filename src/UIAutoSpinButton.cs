/*
 * Each click flips the shared AutoMode through the slot controller's SetAutoSpinMode.
 */
using UnityEngine;

public class UIAutoSpinButton : MonoBehaviour
{
    public static bool AutoMode = false;

    private void OnClick()
    {
        UISlotController.instance.SetAutoSpinMode(!AutoMode);
    }
}
