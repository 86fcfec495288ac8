/*
 * An auto-layout panel whose accessibility object reports the Grouping role, so assistive tools
 * present it as a group of controls. Every other accessibility behavior comes from the standard
 * control object.
 */
using Host.Extensibility;

using Produire;
using Produire.WinControl;

namespace quariLin
{
    public class 簡易フレーム : 自動配置パネル, IProduireClass
    {
        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
        {
            return new SimpleFrameAccessibleObject(this);
        }
    }

    class SimpleFrameAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
    {
        public SimpleFrameAccessibleObject(簡易フレーム owner) : base(owner) { }

        public override System.Windows.Forms.AccessibleRole Role
        {
            get { return System.Windows.Forms.AccessibleRole.Grouping; }
        }
    }
}
