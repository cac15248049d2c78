/*
 * Opens one window and checks its starting state: the title, the 450 by 400 back buffer on the
 * panel's device, the four effects loaded on the cube, a histogram that is disabled before any
 * volume is opened, and the captions of the two group boxes.
 */
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Xunit;

namespace Bsp1.Tests
{
	public class StartTests : WindowTest
	{
		[Fact]
		public void TheWindowOpensWithItsPanelDeviceAndEffects()
		{
			Assert.Equal("Ume-Lebern", window.Text);
			Device device = Probe.Get<Device>(panel, "device");
			Assert.Equal(450, device.PresentationParameters.BackBufferWidth);
			Assert.Equal(400, device.PresentationParameters.BackBufferHeight);
			foreach (string effect in new[] { "mColoredEffect", "mRayEffect", "mQuatEffect", "mIntensityEffect" })
				Assert.NotNull(Probe.Get<Effect>(panel.mCube, effect));
			Assert.False(Probe.Get<UIHistogram>(window, "uiHistogram1").Enabled);
			Assert.Equal("Raycast", Probe.Get<GroupBox>(window, "gbRaycast").Text);
			Assert.Equal("Slicing", Probe.Get<GroupBox>(window, "gBSlicing").Text);
		}
	}
}
