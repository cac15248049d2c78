/*
 * Drives the main window's controls and handlers through Probe's reflection, then checks what
 * reaches the stub device and the cube's effects. It looks at the values each effect last
 * received, the quad vertex buffer, DXPanel's static camera matrices, the render target, and the
 * files that the high-resolution render writes. xUnit builds a new instance, and so a new window,
 * for each test, but DXPanel's camera fields are static, so a test that depends on mViewDist sets
 * it first. Handlers are called directly rather than through Windows messages, so each slider
 * change is followed by an explicit call to its _Scroll handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Xunit;

namespace Bsp1.Tests
{
	public class RenderTests : WindowTest
	{
		/// <summary>
		/// The panel's private Device, kept so tests can read its render target and presentation
		/// parameters after the window has acted.
		/// </summary>
		readonly Device device;

		public RenderTests()
		{
			device = Probe.Get<Device>(panel, "device");
		}

		/// <summary>
		/// The values that the last Draw handed to one of the cube's effects.
		/// </summary>
		Dictionary<string, object> Values(string effect)
		{
			// Reads the stub Effect's private values dictionary, so indexing it throws
			// KeyNotFoundException for a parameter that effect was never given.
			return Probe.Get<Dictionary<string, object>>(Probe.Get<Effect>(panel.mCube, effect), "values");
		}

		void Check(string radioButton)
		{
			// Setting Checked raises the button's CheckedChanged event, so no handler call is
			// needed here, unlike the sliders below.
			Probe.Get<RadioButton>(window, radioButton).Checked = true;
		}

		[Fact]
		public void EachRenderMethodButtonDrawsWithItsEffect()
		{
			Check("rbMaxIntensity");
			Assert.Equal(RenderMethodEnum.MaximumIntensity, panel.mCube.RenderMethod);
			// 450 and 400 are the back buffer's width and height, so the intensity effect gets the
			// full-size viewport.
			Assert.Equal(new Vector4(450, 400, 0, 0), Values("mIntensityEffect")["xViewport"]);
			Assert.Equal(DXPanel.mView * DXPanel.mProjection, Values("mIntensityEffect")["xViewProjection"]);

			Check("rbSlicing");
			Assert.Equal(RenderMethodEnum.Slice, panel.mCube.RenderMethod);
			Assert.Equal(DXPanel.mWorld, Values("mQuatEffect")["xWorld"]);

			Check("rbRaycasting");
			Assert.Equal(RenderMethodEnum.Raycast, panel.mCube.RenderMethod);
			Assert.Equal(0.5f, Values("mRayEffect")["xkA"]);
			// The coloured effect gets the world matrix folded into xViewProjection, unlike the
			// intensity effect, which gets view times projection only; operator * multiplies left
			// to right, as row vectors need.
			Assert.Equal(DXPanel.mWorld * DXPanel.mView * DXPanel.mProjection, Values("mColoredEffect")["xViewProjection"]);
		}

		[Fact]
		public void TheSlicingControlsPlaceTheQuadOnTheCheckedAxis()
		{
			Check("rbSlicing");
			Probe.Get<TrackBar>(window, "tbSlicing").Value = 25;
			Probe.Call(window, "tbSlicing_Scroll", window, EventArgs.Empty);
			VertexBuffer quad = Probe.Get<VertexBuffer>(panel.mCube, "mQuadBuffer");
			string[] axes = { "rbXAxis", "rbYAxis", "rbZAxis" };
			foreach (int axis in new[] { 0, 2, 1 })
			{
				Check(axes[axis]);
				// The array is read again after each check, because the stub keeps whatever array
				// the last SetData stored.
				VertexFormatTexture3D[] vertices = Probe.Get<VertexFormatTexture3D[]>(quad, "vertices");
				Assert.Equal(6, vertices.Length);
				foreach (VertexFormatTexture3D vertex in vertices)
				{
					// 25 on the slider: a quarter through the volume, at (2 * 0.25 - 1) * 20.
					Assert.Equal(-10f, Component(vertex.Pos, axis));
					Assert.Equal(0.25f, Component(vertex.TextureCoordinate, axis));
					// The next axis round holds the quad's extent; for example, with axis Y (1),
					// every vertex sits at plus or minus 20 on Z (2).
					Assert.Equal(20f, Math.Abs(Component(vertex.Pos, (axis + 1) % 3)));
				}
			}
		}

		static float Component(Vector3 v, int axis)
		{
			return axis == 0 ? v.X : axis == 1 ? v.Y : v.Z;
		}

		[Fact]
		public void TheRaycastSlidersReachTheCubeAndTheRaycastEffect()
		{
			// Each entry is the slider, the value set on it, the ray effect parameter and what
			// that parameter must hold: the lighting and gradient sliders arrive divided by 100 as
			// floats (30 gives 0.3f), while the coefficient and step size arrive unchanged as
			// ints.
			var sliders = new[]
			{
				Tuple.Create("tbkA", 30, "xkA", (object)0.3f),
				Tuple.Create("tbkD", 70, "xkD", (object)0.7f),
				Tuple.Create("tbkS", 10, "xkS", (object)0.1f),
				Tuple.Create("tbCoeff", 35, "xn", (object)35),
				Tuple.Create("tbStepSize", 300, "xStepSize", (object)300),
				Tuple.Create("tbGradDep", 40, "xGradDep", (object)0.4f),
			};
			foreach (var slider in sliders)
			{
				Probe.Get<TrackBar>(window, slider.Item1).Value = slider.Item2;
				// Setting Value does not raise Scroll, so the handler is called by name;
				// Probe.Call rethrows the handler's own exception.
				Probe.Call(window, slider.Item1 + "_Scroll", window, EventArgs.Empty);
				Assert.Equal(slider.Item4, Values("mRayEffect")[slider.Item3]);
			}
			// The values must also stay on the cube's properties; they are compared as boxed
			// objects, so a float and an int of the same number would not match.
			Assert.Equal(new object[] { 0.3f, 0.7f, 0.1f, 35, 300, 0.4f }, new object[] { panel.mCube.Ambient, panel.mCube.Diffuse, panel.mCube.Specular, panel.mCube.SpecCoeff, panel.mCube.StepSize, panel.mCube.GradientDependency });
		}

		void Mouse(string handler, MouseButtons button, int x, int y)
		{
			// Calls the panel's protected mouse handler directly, with one click and no wheel
			// delta.
			Probe.Call(panel, handler, new MouseEventArgs(button, 1, x, y, 0));
		}

		[Fact]
		public void TheCameraRotatesZoomsAndPreviewsWhileDragging()
		{
			Mouse("OnMouseDown", MouseButtons.Left, 100, 100);
			Mouse("OnMouseMove", MouseButtons.Left, 70, 130);
			// 30 pixels turn by one radian, about Y and then X; the preview is small and coarse.
			Assert.Equal(Matrix.RotationY(1) * Matrix.RotationX(1), DXPanel.mWorld);
			// While dragging, the viewport is a third of the 450 by 400 back buffer in each
			// direction (400 / 3 gives 133), and the step size is 100.
			Assert.Equal(new Vector4(150, 133, 0, 0), Values("mRayEffect")["xViewport"]);
			Assert.Equal(100, Values("mRayEffect")["xStepSize"]);
			Mouse("OnMouseUp", MouseButtons.Left, 70, 130);
			Assert.Equal(new Vector4(450, 400, 0, 0), Values("mRayEffect")["xViewport"]);
			// Releasing restores the full viewport and a step size of 230, which is also left on
			// the cube, while the back buffer is 450 wide.
			Assert.Equal(230, Values("mRayEffect")["xStepSize"]);
			Assert.Equal(230, panel.mCube.StepSize);
			Assert.Equal(450, device.PresentationParameters.BackBufferWidth);

			// Five pixels up move the camera one unit away; numpad + and - move it by one.
			DXPanel.mViewDist = 50;
			Mouse("OnMouseDown", MouseButtons.Right, 100, 100);
			Mouse("OnMouseMove", MouseButtons.Right, 100, 80);
			Mouse("OnMouseUp", MouseButtons.Right, 100, 80);
			// 20 pixels up at five pixels per unit: 50 + 4 = 54.
			Assert.Equal(54, DXPanel.mViewDist);
			Probe.Call(window, "OnKeyDown", new KeyEventArgs(Keys.Add));
			// Numpad + brings the camera one unit closer, 54 to 53; the two presses of - then give
			// 55.
			Assert.Equal(53, DXPanel.mViewDist);
			Probe.Call(window, "OnKeyDown", new KeyEventArgs(Keys.Subtract));
			Probe.Call(window, "OnKeyDown", new KeyEventArgs(Keys.Subtract));
			Assert.Equal(55, DXPanel.mViewDist);
			// The view is rebuilt from the new distance, looking from (0, 0, 55) at the origin
			// with Y up.
			Assert.Equal(Matrix.LookAtLH(new Vector3(0, 0, 55), new Vector3(0, 0, 0), new Vector3(0, 1, 0)), DXPanel.mView);
		}

		[Fact]
		public void TheMouseZoomStaysBetween20And150()
		{
			foreach (float start in new[] { 146f, 24f })
			{
				DXPanel.mViewDist = start;
				// 20 pixels are 4 units, up for away and down for closer: both would reach a bound.
				int end = start > 100 ? 80 : 120;
				Mouse("OnMouseDown", MouseButtons.Right, 100, 100);
				Mouse("OnMouseMove", MouseButtons.Right, 100, end);
				Mouse("OnMouseUp", MouseButtons.Right, 100, end);
				// The starts 146 + 4 = 150 and 24 - 4 = 20 would each reach a bound, yet the
				// distance is unchanged, so such a move is refused whole rather than clamped.
				Assert.Equal(start, DXPanel.mViewDist);
			}
		}

		/// <summary>
		/// File > Render HighRes..., the dialog's boxes filled, then Ok.
		/// </summary>
		void RenderHighRes(string width, string height, string file)
		{
			Probe.Call(window, "renderHighResToolStripMenuItem_Click", window, EventArgs.Empty);
			RenderingForm dialog = null;
			// The dialog is found among the open forms, and the last RenderingForm listed wins; if
			// none is open, dialog stays null and the calls below fail.
			foreach (Form form in Application.OpenForms)
				dialog = form as RenderingForm ?? dialog;
			try
			{
				Probe.Get<TextBox>(dialog, "tbWidth").Text = width;
				Probe.Get<TextBox>(dialog, "tbHeight").Text = height;
				Probe.Get<TextBox>(dialog, "tbFileName").Text = file;
				Probe.Call(dialog, "btnOk_Click", dialog, EventArgs.Empty);
			}
			finally
			{
				// Disposing in finally closes the dialog even when btnOk_Click throws, so the next
				// search cannot find a leftover form.
				dialog.Dispose();
			}
		}

		[Fact]
		public void RenderHighResSavesAnImageOfTheRequestedSizeAndFormat()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
			RenderHighRes("640", "480", file);
			using (Image image = Image.FromFile(file))
			{
				Assert.Equal(new Size(640, 480), image.Size);
				Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
			}
			File.Delete(file);

			// A save that fails still puts the screen back as the render target.
			Surface screen = device.GetRenderTarget(0);
			// A path under the file just deleted cannot be written, so the save fails; ThrowsAny
			// accepts whatever exception type it raises.
			Assert.ThrowsAny<Exception>(() => RenderHighRes("640", "480", Path.Combine(file, "x.bmp")));
			// Assert.Same checks for the very surface object, since the stub's GetRenderTarget
			// returns whatever SetRenderTarget last stored.
			Assert.Same(screen, device.GetRenderTarget(0));
			// After the failed 640 by 480 render, the presentation parameters read the window's
			// 450 by 400.
			Assert.Equal(450, device.PresentationParameters.BackBufferWidth);
			Assert.Equal(400, device.PresentationParameters.BackBufferHeight);
		}

		[Fact]
		public void TheExtensionPicksTheFormatAndAnEmptySizeSavesNothing()
		{
			string name = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			// Only a JPEG extension gives JPEG, in any letter case; .png and a name with no
			// extension both give BMP.
			foreach (var file in new[] { Tuple.Create(".JPEG", ImageFormat.Jpeg), Tuple.Create(".bmp", ImageFormat.Bmp), Tuple.Create(".png", ImageFormat.Bmp), Tuple.Create("", ImageFormat.Bmp) })
			{
				RenderHighRes("20", "10", name + file.Item1);
				using (Image image = Image.FromFile(name + file.Item1))
					Assert.Equal(file.Item2, image.RawFormat);
				File.Delete(name + file.Item1);
			}

			// An empty or non-numeric size throws FormatException, and no file is written, as the
			// check after these two shows.
			Assert.Throws<FormatException>(() => RenderHighRes("", "10", name + ".bmp"));
			Assert.Throws<FormatException>(() => RenderHighRes("20", "ten", name + ".bmp"));
			Assert.False(File.Exists(name + ".bmp"));
		}

		[Fact]
		public void TheProgressDialogShowsItsCaptionAndValue()
		{
			using (Progress progress = new Progress("Loading"))
			{
				ProgressBar bar = Probe.Get<ProgressBar>(progress, "pbDisplay");
				Assert.Equal("Loading", progress.Text);
				Assert.Equal(0, bar.Value);
				progress.setValue(40);
				Assert.Equal(40, bar.Value);
				// 101 is outside the bar's range, and the exception reaches the caller of
				// setValue.
				Assert.Throws<ArgumentOutOfRangeException>(() => progress.setValue(101));
			}
		}
	}
}
