// Replacement for the NaughtyAttributes package (outside code that can't be had here): the
// inspector attributes only; they draw nothing here.
using System;

namespace NaughtyAttributes
{
    public enum EButtonEnableMode
    {
        Always,
        Editor,
        Playmode
    }

    public sealed class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition)
        {
        }
    }

    public sealed class EnableIfAttribute : Attribute
    {
        public EnableIfAttribute(string condition)
        {
        }
    }

    public sealed class LabelAttribute : Attribute
    {
        public LabelAttribute(string label)
        {
        }
    }

    public sealed class FoldoutAttribute : Attribute
    {
        public FoldoutAttribute(string name)
        {
        }
    }

    public sealed class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string text = null, EButtonEnableMode enabledMode = EButtonEnableMode.Always)
        {
        }
    }

    public sealed class AllowNestingAttribute : Attribute
    {
    }

    public sealed class TagAttribute : Attribute
    {
    }

    public sealed class ShowNativePropertyAttribute : Attribute
    {
    }

    public sealed class ReadOnlyAttribute : Attribute
    {
    }
}
