/*
 * Pairs a WPF element with the callback that receives card data read for it. Both values are set
 * once in the constructor and exposed read-only.
 */
using System;
using System.Windows;
using Pos.Windows;

namespace Syrator.Hardware.Msr
{
    public class MsrReadTarget
    {
        private readonly Action<IMagStripeData> _readAction;
        private readonly UIElement _target;

        public Action<IMagStripeData> ReadAction
        {
            get { return _readAction; }
        }

        public UIElement Target
        {
            get { return _target; }
        }

        public MsrReadTarget(UIElement target, Action<IMagStripeData> readAction)
        {
            _target = target;
            _readAction = readAction;
        }
    }
}
