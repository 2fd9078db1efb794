/*
 * Adds a cancellable Clicking event raised before the base click, so navigation and Click happen
 * only if no handler sets Cancel.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;

namespace alrevan.Upfile.Lib
{
    public class HyperlinkButton : System.Windows.Controls.HyperlinkButton
    {
        public event EventHandler<CancelEventArgs> Clicking;

        protected override void OnClick()
        {
            var evt = new CancelEventArgs();
            if (Clicking != null)
                Clicking(this, evt);
            if (!evt.Cancel)
                base.OnClick();
        }
    }
}
