/*
 * A UserControl that only sets font-based autoscaling and a component container, with no drawing
 * of its own.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace MelreLix
{
  public class RoundEdgesPanel : UserControl
  {
    private IContainer components = null;

    public RoundEdgesPanel()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = AutoScaleMode.Font;
    }
  }
}
