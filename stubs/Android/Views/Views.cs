// Stand-in for Android.Views (View, Window, WindowManagerFlags) and Android.Runtime.ResourceIdManager.
using System;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public interface IOnClickListener
        {
            void OnClick(View v);
        }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80
    }

    /// <summary>
    /// An activity's window; the text screen shows KeepScreenOn.
    /// </summary>
    public class Window
    {
        public WindowManagerFlags Flags { get; private set; }

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
            Flags = (Flags & ~mask) | (flags & mask);
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Flags &= ~flags;
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// Would renumber the resource ids of referenced Android libraries; the stand-in loads no
        /// library resources, so the compiled ids stand.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
