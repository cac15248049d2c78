using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows;
using System.Collections;
using System.IO;

namespace Bsp1 {
	/// <summary>
	/// Drawing Panel, holds the Direct3D-Device
	/// </summary>
	class DXPanel : Panel {
		/// <summary>
		/// Set by OnCreateDevice, which InitializeGraphics calls. Render draws nothing while it is
		/// null, as when InitializeGraphics failed.
		/// </summary>
		private Device device;

		/// <summary>
		/// Static, so every panel shares one camera distance. The mouse zoom and the + and - keys
		/// keep it strictly between 20 and 150.
		/// </summary>
		public static float mViewDist = 50;		//The Camera's position on the Z-Axis.

		/// <summary>
		/// Static and shared by every panel. RenderHighres copies all three onto the device
		/// transforms before drawing.
		/// </summary>
		public static Matrix mWorld;			//The World Matrix
		public static Matrix mView;				//The View Matrix
		public static Matrix mProjection;		//The Projection Matrix

		public ColoredCube mCube;				//The Volume Object is saved here.

		bool mMouseDownLeft    = false; //Bools, that store the state of the Rotation with the Mouse.
		bool mMouseDownRight   = false; //Or the state of moving in the Z-Axis

		Point mOldMouse        = new Point(0,0);			//The old Mouse Position
		Vector2 mRot           = new Vector2(0,0);			//The Rotation stored in the X/Y-Axis
		public MainWindow mParent;

		/// <summary>
		/// The Constructor Method.
		/// </summary>
		public DXPanel() {
			// Resets the shared world matrix, so creating a panel discards any rotation already
			// applied.
			mWorld            = Matrix.Identity;
		}

		/// <summary>
		/// Rerenders the Panel. This Method is called when changes have been made.
		/// </summary>
		public void UpdatePanel() {
			Render();
		}

		/// <summary>
		/// Initializes the Direct3D-Device and creates the View and Projection Matrixes
		/// </summary>
		/// <returns></returns>
		public bool InitializeGraphics() {
			try {
				PresentParameters pp = new PresentParameters();
				pp.Windowed=true;
				pp.SwapEffect=SwapEffect.Discard;
				// If creating the device throws a DirectXException, the method returns false and
				// the view and projection matrices stay unset.
				device = new Device(0,DeviceType.Hardware,this,CreateFlags.HardwareVertexProcessing,pp);
				
				//Calls the Event handler - creates the Cube.
				OnCreateDevice(device,null);

				//Creates the View Matrix.
				mView                = Matrix.LookAtLH(new Vector3(0,0,DXPanel.mViewDist),new Vector3(0,0,0),new Vector3(0,1,0));

				//Creates the Projection Matrix.
				mProjection          = Matrix.PerspectiveFovLH((float)Math.PI/4, (float)device.PresentationParameters.BackBufferWidth / (float)device.PresentationParameters.BackBufferHeight, 1 , 500);
			}
			catch (DirectXException) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Renders the Scene at normal Resolution and normal StepSize
		/// </summary>
		private void Render() {
			// Uses the back buffer size and the cube's own StepSize. This is the full-quality
			// counterpart of the 150x133 previews.
			if (device == null)
				return;
			Render(device.PresentationParameters.BackBufferWidth,device.PresentationParameters.BackBufferHeight, mCube.StepSize);
		}

		/// <summary>
		/// Renders the Scene with variable Resolution and StepSize.
		/// </summary>
		/// <param name="width">The new Resolution Width</param>
		/// <param name="height">The new Resolution Height</param>
		/// <param name="StepSize">The new Stepsize</param>
		public void Render(int width, int height, int StepSize) {
			if (device == null)
				return;

			//Save the current Stepsize and ResolutionWidth / Height
			int oldStep   = mCube.StepSize;
			// The temporary size and step are restored at the end, so a preview call never changes
			// what the next plain Render uses.
			int oldWidth  = device.PresentationParameters.BackBufferWidth;
			int oldHeight = device.PresentationParameters.BackBufferHeight;

			//set the new stepSize and ResolutionWidth / Height
			mCube.StepSize                        = StepSize;
			device.PresentationParameters.BackBufferWidth  = width;
			device.PresentationParameters.BackBufferHeight = height;

			//Clear, BeginScene, DrawCube, EndScene, Draw!
			device.RenderState.ZBufferEnable = true;
			device.RenderState.Lighting = false;
			device.Clear(ClearFlags.Target,Color.Black,1.0f,0);
			device.BeginScene();
			mCube.Draw();
			device.EndScene();
			this.device.Present();

			//Reset the Resolution and Stepsize
			device.PresentationParameters.BackBufferWidth  = oldWidth;
			device.PresentationParameters.BackBufferHeight = oldHeight;
			mCube.StepSize = oldStep;
		}

		/// <summary>
		/// Renders the Volume in special dimensions to the harddisc
		/// </summary>
		/// <param name="width">The width of the new Image</param>
		/// <param name="height">The height of the new Image</param>
		/// <param name="FileName">The file to render</param>
		/// <param name="format">The format of the new file</param>
		public void RenderHighres(int width, int height, string FileName, ImageFileFormat format) {
			if (device == null)
				return;

			//Save the old Width and Height
			int oldWidth = device.PresentationParameters.BackBufferWidth;
			// Written back at the end. The texture below is sized from the temporary values, so
			// the saved image has exactly the requested pixel size.
			int oldHeight = device.PresentationParameters.BackBufferHeight;

			//Set the new Width and Height
			device.PresentationParameters.BackBufferWidth = width;
			device.PresentationParameters.BackBufferHeight = height;

			//And save the current used Surface of the Screen.
			Surface oldSurface = device.GetRenderTarget(0);

			//Create a new Texture,
			Texture texture = new Texture(device, device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight, 1, Usage.RenderTarget, Format.A8R8G8B8, Pool.Default);

			//Set the Texture as the Rendering Surface, and draw to it. (instead of the monitor)
			using (Surface texSurface = texture.GetSurfaceLevel(0))
				device.SetRenderTarget(0, texSurface);

			//Clear, Begin, Draw, End!
			device.RenderState.ZBufferEnable = true;
			device.RenderState.Lighting = false;
			device.Clear(ClearFlags.Target,Color.Black,1.0f,0);
			device.BeginScene();

			// Copies the shared camera and rotation onto the device, so the saved image shows the
			// same view as the panel.
			device.Transform.World      = DXPanel.mWorld;
			device.Transform.View       = DXPanel.mView;
			device.Transform.Projection = DXPanel.mProjection;

			mCube.Draw();

			// The scene must be ended before the texture surface is saved. The screen render
			// target is put back only after the save, also when the save fails.
			device.EndScene();

			try {
				//Save the result as an image.
				using (Surface texSurface = texture.GetSurfaceLevel(0))
					SurfaceLoader.Save(FileName, format, texSurface);
			}
			finally {
				//Reset the Surface as the Rendering Target
				device.SetRenderTarget(0, oldSurface);
				oldSurface.Dispose();

				//reset the old Width
				device.PresentationParameters.BackBufferWidth = oldWidth;
				device.PresentationParameters.BackBufferHeight = oldHeight;

				//Dispose the texture.
				texture.Dispose();
			}
		}

		/// <summary>
		/// Is called when the Device has been created
		/// </summary>
		/// <param name="sender">The Device</param>
		/// <param name="e">not used</param>
		public void OnCreateDevice(object sender, EventArgs e) {
			//Casting the Object to a Device
			Device device = (Device)sender;
			// mCube is created here, so this must run before any Render, LoadData or
			// SetTransferTexture call.
			this.device = device;
			
			//And creating the Color Cube
			mCube = new ColoredCube(device, new Vector3(20, 20, 20),Color.Blue);	
			
			//and add the Eventhandler
			mCube.OnDataChanged += new EventHandler(this.OnDataChanged);

			//Save the Parent
			mCube.mParent = mParent;
		}

		/// <summary>
		/// On Paint, Render!
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			Render();
		}

		/// <summary>
		/// Loads volumetric data into the Direct3D-Device
		/// </summary>
		/// <param name="filename">the Path to the file</param>
		public void LoadData(string filename) {
			mCube.LoadData(filename);
			Render();
		}

		/// <summary>
		/// Sets a new transfer function
		/// </summary>
		/// <param name="densityLevels">A Hashtable, that represents the Histogram</param>
		public void SetTransferTexture(Hashtable densityLevels) {
			// mParent is public and may be assigned after the device was created, so it is passed
			// on again before each transfer change.
			mCube.mParent = mParent;
			mCube.SetTransferTexture(densityLevels);
		}

		/// <summary>
		/// If the data has been changed (e.g. a new Transfer-Texture has been Assigned
		/// this Method is automatically called. Rerenders this method / panel.
		/// </summary>
		public void OnDataChanged(object sender, EventArgs e) {
			Render();
		}

		/// <summary>
		/// On Mouse down on the Panel, Rotate the Object or Zoom.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);

			// Only one drag mode runs at a time. A press is ignored while the other button is
			// already held.
			if (e.Button == MouseButtons.Left)
			{
				//Left Button down.
				if (!this.mMouseDownRight)
				{
					//if the right Button is up,
					mMouseDownLeft = true;		//The left Button = down,
					mOldMouse      = e.Location;	//Save the Mouse position
				}
			}
			if (e.Button == MouseButtons.Right)
			{
				if (!this.mMouseDownLeft)
				{
					mMouseDownRight = true;
					mOldMouse = e.Location;
				}
			}

		}

		/// <summary>
		/// On Mouse up on the Panel, Rotate the Object or Zoom.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left)
			{
				mMouseDownLeft = false;
				// Releasing a button redraws at full size and step, replacing the low-resolution
				// previews drawn while dragging.
				Render();
			}
			if (e.Button == MouseButtons.Right)
			{
				mMouseDownRight = false;
				Render();
			}
		}

		/// <summary>
		/// Mouse move on the Panel -> Rotate the Object or Zoom.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);

			if (mMouseDownLeft) 
			{
				float x = mOldMouse.X - e.X;
				float y = mOldMouse.Y - e.Y;

				// 30 pixels of drag turn the volume by one radian. Vertical motion tilts about X,
				// horizontal motion spins about Y.
				mRot.X -= y / 30.0f;
				mRot.Y += x / 30.0f;

				mOldMouse = e.Location;

				// Rebuilt from the accumulated angles each time, with the Y rotation applied first
				// and then X, rather than multiplied onto the previous matrix.
				mWorld = Matrix.RotationY(mRot.Y);
				mWorld.Multiply(Matrix.RotationX(mRot.X));
				// Previews at 150x133 with step 100 while dragging. Render restores the real size
				// and step afterwards.
				Render(150,133,100);	
			}
			else if (mMouseDownRight) {
				// Five pixels of vertical drag move the camera one unit. Dragging up (smaller Y)
				// moves it away, e.g. 20 pixels up adds 4.
				float zoom = ((float)mOldMouse.Y-(float)e.Y)/5;
				// mOldMouse only moves when the step is taken, so a refused step is measured again
				// from the same point on the next move.
				if ((DXPanel.mViewDist + zoom > 20) && (DXPanel.mViewDist + zoom < 150)) {	//Zoom between 20 and 150
					DXPanel.mViewDist+=zoom;
					mView = Matrix.LookAtLH(new Vector3(0,0,DXPanel.mViewDist),new Vector3(0,0,0),new Vector3(0,1,0));
					Render(150,133,100);		//Fast rendering..
					mOldMouse = e.Location;
				}
			}
		}

		/// <summary>
		/// Zoom with the Keys + and - on the Keyboard
		/// only used, when the mouse is not over the panel.
		/// </summary>
		public void OnKeyUpMod(KeyEventArgs e) {
			if (e.KeyCode == Keys.Subtract && mViewDist + 1 < 150)		//Zoom out
			{
				// The view matrix is derived from mViewDist, so it must be rebuilt after every
				// change.
				mViewDist+=1;
				mView = Matrix.LookAtLH(new Vector3(0,0,DXPanel.mViewDist),new Vector3(0,0,0),new Vector3(0,1,0));
				Render();
			}
			else if (e.KeyCode == Keys.Add && mViewDist - 1 > 20)	//Zoom in
			{
				mViewDist-=1;
				mView = Matrix.LookAtLH(new Vector3(0,0,DXPanel.mViewDist),new Vector3(0,0,0),new Vector3(0,1,0));
				Render();
			}
		}

		/// <summary>
		/// Deconstructor - dispose data
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// The cube is disposed before the device that created its resources.
			if (mCube != null)
				this.mCube.Dispose(disposing);
			if (device != null)
				device.Dispose();
			base.Dispose( disposing );
		}
	}
}
