/*
 * A button that reacts to hover, press and click messages by restyling a list of widgets for each
 * state (color, scale relative to each widget's starting scale, sprite), playing sounds on click
 * and sending configured method names to target objects. Start records each widget's initial scale
 * and fills blank sprite names, and SetSize and the state sprites depend on that. Two statics are
 * shared by every instance: m_LockInputs stops all reaction, and m_ButtonDown remembers the held
 * button, so a press that begins while another button is held cannot click. SetEnabled switches
 * the active state and the collider together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuButton : MonoBehaviour
{
    [Serializable]
    public class WidgetDelegate
    {
        /// <summary>
        /// Applied by Start and SetEnabled while the button is inactive.
        /// </summary>
        public Color m_DisabledColor = Color.white;

        /// <summary>
        /// Every state scale multiplies m_InitialScale; (1,1) keeps the starting size.
        /// </summary>
        public Vector2 m_DisabledScale = Vector2.one;

        // The Sprite to show when the button is disabled
        public string m_DisabledSprite;

        /// <summary>
        /// When false, no state change touches this widget's color.
        /// </summary>
        public bool m_ColorAffected = true;

        // Color for the widget when mouse is over it
        public Color m_HoverColor = Color.white;

        // Scale of the widget when mouse is over the button
        public Vector2 m_HoverScale = Vector2.one;

        public string m_HoverSprite;

        /// <summary>
        /// Captured from the target's local scale at Start.
        /// </summary>
        public Vector2 m_InitialScale = Vector2.one;

        // Normal colors
        public Color m_NormalColor = Color.white;

        public Vector2 m_NormalScale = Vector2.one;

        // Normal sprite
        public string m_NormalSprite;

        public Color m_PressedColor = Color.white;

        public Vector2 m_PressedScale = Vector2.one;

        // Sprite to use when the button is clicked
        public string m_PressedSprite;

        public bool m_ScaleAffected = true;

        public UISprite m_Sprite;

        /// <summary>
        /// A sprite swap needs both this flag and m_Sprite.
        /// </summary>
        public bool m_SpriteAffected = true;

        /// <summary>
        /// Start reads this target's scale for every entry, so it must be set even when only the
        /// sprite is affected.
        /// </summary>
        public UIWidget m_Target;
    }

    [Serializable]
    public class ActionDelegate
    {
        /// <summary>
        /// Name sent with SendMessage to m_Target on a click; a target without that method is
        /// skipped.
        /// </summary>
        public String m_Method;

        public GameObject m_Target;
    }

    /// <summary>
    /// OnClick selects sounds only by Click_Normal and Click_Disabled.
    /// </summary>
    public enum MouseEvent
    {
        Click_Normal,

        Mouse_Hover,

        Mouse_Pressed,

        Click_Disabled
    }

    [Serializable]
    public class SoundDelegate
    {
        public FabricManagerID.SoundEvent m_SoundEvent = FabricManagerID.SoundEvent.UI_gfk_clic;

        public MouseEvent m_MouseEvent;
    }

    public List<WidgetDelegate> m_Widgets = new List<WidgetDelegate>();
    // Widget to be affected here

    public List<ActionDelegate> m_Actions = new List<ActionDelegate>();
    // Method to be called, called on the m_Target GameObject

    public List<SoundDelegate> m_SoundsOnClick = new List<SoundDelegate>();

    /// <summary>
    /// Changed only by SetEnabled; Start reads it to choose the normal or disabled look.
    /// </summary>
    private bool m_Active = true;

    /// <summary>
    /// Cleared when a press starts while another button is held or while this one is inactive; it
    /// stays cleared until the next qualifying press, and OnClick needs it true.
    /// </summary>
    private bool m_CanClick = true;

    /// <summary>
    /// Reused buffer for SetSize; z is never written, so every target's z scale becomes 1.
    /// </summary>
    private Vector3 m_TempScale = Vector3.one;

    private void Start()
    {
        foreach (WidgetDelegate widget in m_Widgets)
        {
            // Setup the color
            if (widget.m_ColorAffected)
            {
                widget.m_Target.color = m_Active ? widget.m_NormalColor : widget.m_DisabledColor;
            }

            // Get the initial size of the item and store it
            widget.m_InitialScale = widget.m_Target.transform.localScale;
            // A zero axis would make every state scale zero, so it falls back to (1,1), and the
            // state scales then act as absolute sizes.
            if (widget.m_InitialScale.x == 0 || widget.m_InitialScale.y == 0)
                widget.m_InitialScale = Vector2.one;
            if (widget.m_ScaleAffected)
            {
                if (m_Active)
                    SetSize(widget, widget.m_NormalScale);
                else
                    SetSize(widget, widget.m_DisabledScale);
            }

            // Change the sprite
            if (widget.m_Sprite && widget.m_SpriteAffected)
            {
                // A name equal to the empty string falls back to the sprite's current name, so a
                // state left blank keeps the original sprite; a null name is not filled.
                if (widget.m_NormalSprite == string.Empty)
                    widget.m_NormalSprite = widget.m_Sprite.spriteName;
                if (widget.m_HoverSprite == string.Empty)
                    widget.m_HoverSprite = widget.m_Sprite.spriteName;
                if (widget.m_PressedSprite == string.Empty)
                    widget.m_PressedSprite = widget.m_Sprite.spriteName;
                if (widget.m_DisabledSprite == string.Empty)
                    widget.m_DisabledSprite = widget.m_Sprite.spriteName;
                if (m_Active)
                    SetSprite(widget.m_Sprite, widget.m_NormalSprite);
                else
                    SetSprite(widget.m_Sprite, widget.m_DisabledSprite);

            }
        }
    }

    // If the mouse is hover the object
    private void OnHover(bool isOver)
    {
        // The static lock blocks hover styling on every button at once.
        if (!m_LockInputs)
        {
            // An inactive button keeps its disabled look on hover.
            if (m_Active)
            {
                foreach (WidgetDelegate widget in m_Widgets)
                {
                    // Put the default color, used because we are directly referencing targets, so may be stored somewhere else
                    if (widget.m_ColorAffected)
                    {
                        widget.m_Target.color = isOver ? widget.m_HoverColor : widget.m_NormalColor;
                    }

                    // Put the default scale, used because we are directly referencing targets, so may be stored somewhere else
                    if (widget.m_ScaleAffected)
                    {
                        if (isOver)
                            SetSize(widget, widget.m_HoverScale);
                        else
                            SetSize(widget, widget.m_NormalScale);
                    }

                    // Change the sprite
                    if (widget.m_Sprite && widget.m_SpriteAffected)
                    {
                        if (isOver)
                            SetSprite(widget.m_Sprite, widget.m_HoverSprite);
                        else
                            SetSprite(widget.m_Sprite, widget.m_NormalSprite);

                    }
                }
            }
        }
    }

    // If mouse is pressed over the object
    private void OnPress(bool pressed)
    {
        if (!m_LockInputs)
        {
            if (m_Active)
            {
                if (pressed)
                {
                    // With button A held, pressing B clears B's m_CanClick, so B's click is
                    // dropped.
                    if (m_ButtonDown == null || m_ButtonDown == this)
                    {
                        m_CanClick = true;
                    }
                    else
                    {
                        m_CanClick = false;
                    }
                }

                // A release always clears the shared slot, whichever instance set it.
                m_ButtonDown = pressed ? this : null;

                foreach (WidgetDelegate widget in m_Widgets)
                {
                    if (widget.m_ColorAffected)
                    {
                        widget.m_Target.color = pressed ? widget.m_PressedColor : widget.m_NormalColor;
                    }

                    if (widget.m_ScaleAffected)
                    {
                        if (pressed)
                            SetSize(widget, widget.m_PressedScale);
                        else
                            SetSize(widget, widget.m_NormalScale);
                    }

                    // Change the sprite
                    if (widget.m_Sprite && widget.m_SpriteAffected)
                    {
                        if (pressed)
                            SetSprite(widget.m_Sprite, widget.m_PressedSprite);
                        else
                            SetSprite(widget.m_Sprite, widget.m_NormalSprite);
                    }
                }
            }
            else
            {
                // A press while inactive also blocks the next click, even after SetEnabled(true),
                // until another press.
                m_CanClick = false;
            }
        }
    }

    // If mouse is clicked over the object
    private void OnClick()
    {
        if (!m_LockInputs)
        {
            foreach (SoundDelegate soundDelegate in m_SoundsOnClick)
            {
                // Click_Normal entries play on active clicks and Click_Disabled entries on
                // inactive ones, even when m_CanClick blocks the actions.
                if ((soundDelegate.m_MouseEvent == MouseEvent.Click_Normal && m_Active) || (soundDelegate.m_MouseEvent == MouseEvent.Click_Disabled && !m_Active))
                {
                    Singleton<FabricManager>.Instance.PlaySFX_2D(soundDelegate.m_SoundEvent);
                }
            }

            if (m_Active && m_CanClick)
            {
                foreach (ActionDelegate action in m_Actions)
                {
                    // Actions are sent in list order.
                    action.m_Target.SendMessage(action.m_Method, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    // Set the active/deactive
    public void SetEnabled(bool i_Enable)
    {
        m_Active = i_Enable;
        // Needs a Collider on this object; toggling it alongside m_Active keeps hit testing in
        // step with the enabled look.
        collider.enabled = i_Enable;

        foreach (WidgetDelegate widget in m_Widgets)
        {
            if (widget.m_ColorAffected)
            {
                widget.m_Target.color = i_Enable ? widget.m_NormalColor : widget.m_DisabledColor;
            }

            if (widget.m_ScaleAffected)
            {
                if (i_Enable)
                    SetSize(widget, widget.m_NormalScale);
                else
                    SetSize(widget, widget.m_DisabledScale);
            }

            // Change the sprite
            if (widget.m_Sprite && widget.m_SpriteAffected)
            {
                if (i_Enable)
                    SetSprite(widget.m_Sprite, widget.m_NormalSprite);
                else
                    SetSprite(widget.m_Sprite, widget.m_DisabledSprite);
            }
        }
    }

    private void SetSprite(UISprite i_Sprite, string i_SpriteName)
    {
        i_Sprite.spriteName = i_SpriteName;
    }

    private void SetSize(WidgetDelegate i_Target, Vector2 i_Scale)
    {
        // Initial scale (2,1) with hover scale (1.1,1.1) gives (2.2,1.1).
        m_TempScale.x = i_Target.m_InitialScale.x * i_Scale.x;
        m_TempScale.y = i_Target.m_InitialScale.y * i_Scale.y;

        i_Target.m_Target.transform.localScale = m_TempScale;
    }

    /// <summary>
    /// Shared by all buttons: when true, hover, press and click are ignored.
    /// </summary>
    public static bool m_LockInputs = false;

    /// <summary>
    /// The button currently held down, shared across instances; null when none.
    /// </summary>
    private static MenuButton m_ButtonDown;
}
