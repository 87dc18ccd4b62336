/*
 * Helpers for NGUI widgets. They force hover, selection and default navigation onto a chosen
 * object, insert text into an input field, and set fixed sprite sizes.
 */
using UnityEngine;

    public class ModHelpers_NGUI
    {
        public static void ForceHoverSelectGO(GameObject go)
        {
            if (go == null)
                return;

            // NGUI doesn't manipulate the Unity event system, so force a refresh of the current button being selected.  
            UICamera.hoveredObject = go;
            UICamera.hoveredObject = null;
            UICamera.hoveredObject = go;
            // Unlike ForceHoverObject, this sets selection and default navigation whatever the
            // input device.
            UICamera.selectedObject = go;
            UICamera.defaultNavigationObject = go;
        }

        public static void InsertString(UIInput input, int startIndex, string value)
        {
            var text = input.value;
            // A negative or past-the-end index appends. "abc" with index 1 and "X" gives "aXbc",
            // and with index 5 gives "abcX".
            if (startIndex < 0) 
            {
                input.value = text + value; 
            } 
            else if (startIndex >= text.Length) 
            {
                input.value = text + value; 
            } 
            else 
            {
                input.value = text.Insert (startIndex, value); 
            }
        }

        public static void FixSpriteSize(UI2DSprite sprite, bool isLarge = false)
        {
            // Large characters get the larger aspect ratio and a width of 890 instead of 734.
            if (isLarge)
            {
                sprite.aspectRatio = 0.7037f;
                sprite.width = 890;
            }
            else
            {
                sprite.aspectRatio = 0.52593f;
                sprite.width = 734;
            }
        }

        public static void ForceHoverObject(GameObject go)
        {
            if (go != null)
            {
                // Hover and selection are forced only when an InputManager exists and the current
                // control is not the mouse. Default navigation is set in every case.
                if (InputManager.Instance != null && !InputManager.Instance.IsCurrentControlTypeMouse())
                {
                    UICamera.hoveredObject = go;
                    UICamera.hoveredObject = null;
                    UICamera.hoveredObject = go;
                    UICamera.selectedObject = go;
                }

                UICamera.defaultNavigationObject = go;
            }
            else
            {
                // A null object clears hover and selection but leaves the default navigation
                // object unchanged.
                UICamera.SetHoveredObjectToNull();
                UICamera.selectedObject = null;
            }
        }

        public static void ForceHoverObjects(GameObject[] gos)
        {
            if (gos != null)
            {
                // If no entry qualifies, GetFirstActive returns null, and hover and selection are
                // cleared.
                var go = GetFirstActive(gos);
                ForceHoverObject(go);
            }
            else
            {
                ForceHoverObject(null);
            }
        }

        private static GameObject GetFirstActive(GameObject[] gos)
        {
            // Returns the first object active in the hierarchy that has no UIButton or an enabled
            // one. The array must not contain null entries.
            for (var i = 0; i < gos.Length; i++)
                if (gos[i].activeInHierarchy)
                {
                    var button = gos[i].GetComponent<UIButton>();
                    if (button == null || button.isEnabled)
                        return gos[i];
                }

            return null;
        }
    }
