// Stand-in for Word and the Office runtime (not COM): VSTO's add-in base, its Word application
// factory and the ribbon. The host hands the add-in its Application, calls Start and Stop, and
// presses ribbon buttons with PerformClick.
using System;
using System.Collections.Generic;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools
{
    public abstract class AddInBase
    {
        public event EventHandler Startup;
        public event EventHandler Shutdown;
        protected virtual void Initialize() { }
        protected virtual void FinishInitialization() { }
        protected virtual RibbonBase[] CreateRibbonObjects() => new RibbonBase[0];
        public RibbonBase[] Ribbons { get; private set; }

        public void Start()
        {
            Initialize();
            FinishInitialization();
            Ribbons = CreateRibbonObjects();
            Startup?.Invoke(this, EventArgs.Empty);
        }

        public void Stop() => Shutdown?.Invoke(this, EventArgs.Empty);
    }
}

namespace Microsoft.Office.Tools.Word
{
    public class ApplicationFactory
    {
        public ApplicationFactory(Microsoft.Office.Interop.Word.Application application) { Application = application; }
        public Microsoft.Office.Interop.Word.Application Application { get; }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);
    public class RibbonControlEventArgs : EventArgs { }

    public class RibbonBase { public List<RibbonTab> Tabs { get; } = new List<RibbonTab>(); }

    public class RibbonTab
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public List<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup
    {
        public string Label { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Holds only buttons, whereas VSTO's RibbonGroup.Items holds any RibbonControl.
        /// </summary>
        public List<RibbonButton> Items { get; } = new List<RibbonButton>();
    }

    public class RibbonButton
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public event RibbonControlEventHandler Click;
        /// <summary>
        /// VSTO's RibbonButton has no such method. Here it raises Click synchronously with empty
        /// event arguments.
        /// </summary>
        public void PerformClick() => Click?.Invoke(this, new RibbonControlEventArgs());
    }
}
