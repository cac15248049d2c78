using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using System.Windows.Forms;

namespace Bsp1
{
    /// <summary>
    /// Defines the rendering methods
    /// </summary>
    public enum RenderMethodEnum
    {
        /// <summary>
        /// renders with slices of quadratic textures
        /// </summary>
        Slice,

        /// <summary>
        /// renders by raycasting 
        /// </summary>
        Raycast,

        /// <summary>
        /// renders by only showing the maximum intenstity on a raycast
        /// </summary>
        MaximumIntensity
    };


    /// <summary>
    /// Defines what slicing method will be enabled in the RenderMethodEnum.Slice render
    /// </summary>
    public enum SlicingPlaneEnum
    {
        /// <summary>
        /// slices perpendicular to x-axis
        /// </summary>
        xPlane,

        /// <summary>
        /// slices perpendicular to y-axis
        /// </summary>
        yPlane,

        /// <summary>
        /// slices perpendicular to z-axis
        /// </summary>
        zPlane
    };


    /// <summary>
    /// Field order B, G, R, A must stay as it is, since it maps byte for byte onto one A8R8G8B8
    /// texel of the transfer texture.
    /// </summary>
    public struct TextureData
    {
        public byte B;
        public byte G;
        public byte R;
        public byte A;
        public TextureData(byte red, byte green, byte blue, byte alpha)
        {
            this.B = blue;
            this.G = green;
            this.R = red;
            this.A = alpha;
        }
    }

    class ColoredCube
    {
        #region Members
        VertexBuffer mVertexBuffer;
        VertexBuffer mQuadBuffer;

        Effect mColoredEffect;
        
        Effect mRayEffect;
        Effect mQuatEffect;
        Effect mIntensityEffect;
        Device mDevice;
        VertexDeclaration mVertexDecl;

        Vector3 mSize;
        Color mColor;

        Texture mTransferTex;
        public RenderData mData;
        
        RenderMethodEnum mRenderMethod = RenderMethodEnum.Raycast;

        public MainWindow mParent;

        float mkA = 0.5f;
        float mkD = 0.5f;
        float mkS = 0.5f;
        float mGradDep = 0.0f;
        int mn = 20;
        int mStepsize = 230;
        int mTransferTextureSize = 512;


        #endregion


        #region Properties
        public float Ambient
        {
            get { return mkA;}
            set { mkA = value; }
        }
        public float Diffuse
        {
            get { return mkD; }
            set { mkD = value; }
        }
        public float Specular
        {
            get { return mkS; }
            set { mkS = value; }
        }
        public float GradientDependency
        {
            get { return mGradDep; }
            set { mGradDep = value; }
        }
        public int SpecCoeff
        {
            get { return mn; }
            set { mn = value; }
        }

        public RenderMethodEnum RenderMethod
        {
            get { return mRenderMethod; }
            set { mRenderMethod = value; }
        }
        public int StepSize
        {
            get { return mStepsize; }
            set { mStepsize = value; }
        }
        #endregion

        public event EventHandler OnDataChanged;

        /// <summary>
        /// Constructor, takes the device, the size of the cube and the color
        /// </summary>
        /// <param name="device">The direct 3d device</param>
        /// <param name="size">The size of the cube (0.5 in each direction equals a cube with width/height/depth = 1)</param>
        /// <param name="color">The color of the cube</param>
        public ColoredCube(Device device, Vector3 size, Color color)
        {
            mDevice = device;
            mSize = size;
            mColor = color;
            mData = new RenderData();

            // The transfer map is square; columns hold density and rows a fading alpha, filled by
            // SetTransferTexture.
            mTransferTex = new Texture(mDevice, mTransferTextureSize, mTransferTextureSize, 1, 0, Format.A8R8G8B8, Pool.Managed);


            mQuadBuffer = new VertexBuffer(typeof(VertexFormatTexture3D), 6, device, Usage.WriteOnly, VertexFormats.Position | VertexFormats.Normal, Pool.Default);

            // 36 vertices give 12 triangles, two per face of the cube.
            mVertexBuffer = new VertexBuffer(typeof(VertexFormatTexture3D), 36, device, Usage.WriteOnly, VertexFormats.Position | VertexFormats.Normal, Pool.Managed);
            mVertexBuffer.Created += new EventHandler(this.OnCreateVertexBuffer);
            // Called directly once to fill the buffer now; the Created event runs it again when
            // the buffer is recreated.
            OnCreateVertexBuffer(mVertexBuffer, null);





            // Shader paths are relative to the working directory, so the program expects to start
            // two levels below the folder that holds "shader".
            mColoredEffect = Effect.FromFile(mDevice, @"../../shader/colored_cube.fx", null, ShaderFlags.None, null);


            mRayEffect = Effect.FromFile(mDevice, @"../../shader/raytrace.fx", null, ShaderFlags.PreferFlowControl, null);
            mQuatEffect = Effect.FromFile(mDevice, @"../../shader/quat.fx", null, ShaderFlags.PreferFlowControl, null);
            mIntensityEffect = Effect.FromFile(mDevice, @"../../shader/MaximumIntensity.fx", null, ShaderFlags.PreferFlowControl, null);

        }

        /// <summary>
        /// Generates the vertex data and stores it in mVertexBuffer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnCreateVertexBuffer(object sender, EventArgs e)
        {

            // Vertex layout: position at byte offset 0, a 3D texture coordinate at offset 12; it
            // must match VertexFormatTexture3D.
            VertexElement[] velems = new VertexElement[]
            {
                new VertexElement(0, 0, DeclarationType.Float3,DeclarationMethod.Default, DeclarationUsage.Position, 0),
                new VertexElement(0,12, DeclarationType.Float3,DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0),
                VertexElement.VertexDeclarationEnd
            };

            mVertexDecl = new VertexDeclaration(mDevice, velems);




            VertexFormatTexture3D[] coloredCubeVertices = new VertexFormatTexture3D[36];

            Vector3 p0 = new Vector3(-mSize.X, mSize.Y, mSize.Z);
            Vector3 p1 = new Vector3(-mSize.X, -mSize.Y, mSize.Z);
            Vector3 p2 = new Vector3(mSize.X, mSize.Y, mSize.Z);
            Vector3 p3 = new Vector3(mSize.X, -mSize.Y, mSize.Z);
            Vector3 p4 = new Vector3(-mSize.X, mSize.Y, -mSize.Z);
            Vector3 p5 = new Vector3(mSize.X, mSize.Y, -mSize.Z);
            Vector3 p6 = new Vector3(-mSize.X, -mSize.Y, -mSize.Z);
            Vector3 p7 = new Vector3(mSize.X, -mSize.Y, -mSize.Z);

            // Texture coordinates are the corner positions mapped from -size..+size into 0..1 on
            // each axis, so the volume spans the whole cube.
            Vector3 tf = new Vector3(0f, 1, 1);
            Vector3 tf2 = new Vector3(0f, 0f, 1f);
            Vector3 tf3 = new Vector3(1f, 1, 1);
            Vector3 tf4 = new Vector3(1, 0, 1);
            Vector3 tb = new Vector3(0f, 1, 0);
            Vector3 tbb = new Vector3(1, 1, 0);
            Vector3 tb2 = new Vector3(0, 0, 0);
            Vector3 tb3 = new Vector3(1, 0, 0);

            // 6 Faces
            coloredCubeVertices[0] = new VertexFormatTexture3D(p0, tf);
            coloredCubeVertices[1] = new VertexFormatTexture3D(p1, tf2);
            coloredCubeVertices[2] = new VertexFormatTexture3D(p2, tf3);
            coloredCubeVertices[3] = new VertexFormatTexture3D(p1, tf2);
            coloredCubeVertices[4] = new VertexFormatTexture3D(p3, tf4);
            coloredCubeVertices[5] = new VertexFormatTexture3D(p2, tf3);

            coloredCubeVertices[6] = new VertexFormatTexture3D(p4, tb);
            coloredCubeVertices[7] = new VertexFormatTexture3D(p5, tbb);
            coloredCubeVertices[8] = new VertexFormatTexture3D(p6, tb2);
            coloredCubeVertices[9] = new VertexFormatTexture3D(p6, tb2);
            coloredCubeVertices[10] = new VertexFormatTexture3D(p5, tbb);
            coloredCubeVertices[11] = new VertexFormatTexture3D(p7, tb3);

            coloredCubeVertices[12] = new VertexFormatTexture3D(p0, tf);
            coloredCubeVertices[13] = new VertexFormatTexture3D(p5, tbb);
            coloredCubeVertices[14] = new VertexFormatTexture3D(p4, tb);
            coloredCubeVertices[15] = new VertexFormatTexture3D(p0, tf);
            coloredCubeVertices[16] = new VertexFormatTexture3D(p2, tf3);
            coloredCubeVertices[17] = new VertexFormatTexture3D(p5, tbb);

            coloredCubeVertices[18] = new VertexFormatTexture3D(p1, tf2);
            coloredCubeVertices[19] = new VertexFormatTexture3D(p6, tb2);
            coloredCubeVertices[20] = new VertexFormatTexture3D(p7, tb3);
            coloredCubeVertices[21] = new VertexFormatTexture3D(p1, tf2);
            coloredCubeVertices[22] = new VertexFormatTexture3D(p7, tb3);
            coloredCubeVertices[23] = new VertexFormatTexture3D(p3, tf4);

            coloredCubeVertices[24] = new VertexFormatTexture3D(p0, tf);
            coloredCubeVertices[25] = new VertexFormatTexture3D(p6, tb2);
            coloredCubeVertices[26] = new VertexFormatTexture3D(p1, tf2);
            coloredCubeVertices[27] = new VertexFormatTexture3D(p4, tb);
            coloredCubeVertices[28] = new VertexFormatTexture3D(p6, tb2);
            coloredCubeVertices[29] = new VertexFormatTexture3D(p0, tf);

            coloredCubeVertices[30] = new VertexFormatTexture3D(p2, tf3);
            coloredCubeVertices[31] = new VertexFormatTexture3D(p3, tf4);
            coloredCubeVertices[32] = new VertexFormatTexture3D(p7, tb3);
            coloredCubeVertices[33] = new VertexFormatTexture3D(p5, tbb);
            coloredCubeVertices[34] = new VertexFormatTexture3D(p2, tf3);
            coloredCubeVertices[35] = new VertexFormatTexture3D(p7, tb3);



            mVertexBuffer.SetData(coloredCubeVertices, 0, LockFlags.None);


            // The data needed for slicing
            Vector3 p0q = new Vector3(-mSize.X, mSize.Y, mSize.Z);
            Vector3 p1q = new Vector3(-mSize.X, -mSize.Y, mSize.Z);
            Vector3 p2q = new Vector3(mSize.X, mSize.Y, mSize.Z);
            Vector3 p3q = new Vector3(mSize.X, -mSize.Y, mSize.Z);


            Vector3 tfq = new Vector3(0f, 1, 1);
            Vector3 tf2q = new Vector3(0f, 0f, 1f);
            Vector3 tf3q = new Vector3(1f, 1, 1);
            Vector3 tf4q = new Vector3(1, 0, 1);


            VertexFormatTexture3D[] coloredQuadVertices = new VertexFormatTexture3D[6];

            // two triangles with slicing data
            coloredQuadVertices[0] = new VertexFormatTexture3D(p0q, tfq);
            coloredQuadVertices[1] = new VertexFormatTexture3D(p1q, tf2q);
            coloredQuadVertices[2] = new VertexFormatTexture3D(p2q, tf3q);
            coloredQuadVertices[3] = new VertexFormatTexture3D(p1q, tf2q);
            coloredQuadVertices[4] = new VertexFormatTexture3D(p3q, tf4q);
            coloredQuadVertices[5] = new VertexFormatTexture3D(p2q, tf3q);

            mQuadBuffer.SetData(coloredQuadVertices, 0, LockFlags.None);
        }

        
        /// <summary>
        /// Draws the cube and performs rendering with the selected render method
        /// </summary>
        public void Draw()
        {

            // First step, to acquire backface deepth from second pass during the third pass
            // we need a floating point format texture

            Format oldBackBufferFormat = mDevice.PresentationParameters.BackBufferFormat;
            // Switched to a 32-bit float format while the front and back face textures are drawn,
            // so cube positions keep full precision; it is restored before the final pass.
            mDevice.PresentationParameters.BackBufferFormat = Format.A32B32G32R32F;


            mColoredEffect.Technique = "ColoredCube";
            mColoredEffect.SetValue("xViewProjection", DXPanel.mWorld * DXPanel.mView * DXPanel.mProjection);


            // Kept so the screen target can be restored once both face textures are drawn.
            Surface defaultSurface = mDevice.GetRenderTarget(0);

            // Created every frame at back buffer size and disposed at the end of Draw, so it
            // follows resizes; the final pass reads it per screen pixel.
            Texture front = new Texture(mDevice, mDevice.PresentationParameters.BackBufferWidth, mDevice.PresentationParameters.BackBufferHeight, 1, Usage.RenderTarget, Format.A32B32G32R32F, Pool.Default);
            using (Surface frontSurface = front.GetSurfaceLevel(0))
                mDevice.SetRenderTarget(0, frontSurface);

            mDevice.SetStreamSource(0, mVertexBuffer, 0);
            mDevice.VertexDeclaration = mVertexDecl;


            //draw the cube
            int numPasses = mColoredEffect.Begin(0);
            for (int i = 0; i < numPasses; ++i)
            {
                mColoredEffect.BeginPass(i);
                mDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, 12);
                mColoredEffect.EndPass();
            }
            mColoredEffect.End();



            // For the back we use the same shader and buffers
            // but simply reverse the cull mode
            // the opposite site of front-non-culling will be back-non-culling here
            // This way we acquire backface deepth
            mDevice.RenderState.CullMode = Cull.Clockwise;



            Texture back = new Texture(mDevice, mDevice.PresentationParameters.BackBufferWidth, mDevice.PresentationParameters.BackBufferHeight, 1, Usage.RenderTarget, Format.A32B32G32R32F, Pool.Default);
            using (Surface backSurface = back.GetSurfaceLevel(0))
                mDevice.SetRenderTarget(0, backSurface);

            mDevice.SetStreamSource(0, mVertexBuffer, 0);
            mDevice.VertexDeclaration = mVertexDecl;

            numPasses = mColoredEffect.Begin(0);
            for (int i = 0; i < numPasses; ++i)
            {
                mColoredEffect.BeginPass(i);
                mDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, 12);
                mColoredEffect.EndPass();
            }
            mColoredEffect.End();

            
            // after this step only the backfaces are in back
            mDevice.RenderState.CullMode = Cull.CounterClockwise;





            // second and third pass are rendering pass
            // frontface(x,y,z) color - backface(x,y,z) color = length (which is the ray length!)
            // we need to reset the back buffer format obviously
            mDevice.PresentationParameters.BackBufferFormat = oldBackBufferFormat;
            // Must happen before the final pass so the result goes to the screen and not into a
            // face texture.
            mDevice.SetRenderTarget(0, defaultSurface);
            defaultSurface.Dispose();



            switch (mRenderMethod)
            {
                case RenderMethodEnum.Raycast:
                    #region raytrace
                    //Third step, do the ray-casting with data from step1 and step2
                    mRayEffect.Technique = "RayTracer";
                    mRayEffect.SetValue("xViewport", new Vector4(mDevice.PresentationParameters.BackBufferWidth, mDevice.PresentationParameters.BackBufferHeight, 0, 0));
                    // World is passed separately here because the ray shaders need both the world
                    // matrix and view-projection, while the face pass above received one combined
                    // matrix.
                    mRayEffect.SetValue("xViewProjection", DXPanel.mView * DXPanel.mProjection);
                    mRayEffect.SetValue("xWorld", DXPanel.mWorld);
                    mRayEffect.SetValue("xFrontTexture", front);
                    mRayEffect.SetValue("xBackTexture", back);
                    mRayEffect.SetValue("xTranferTexture", mTransferTex);
                    mRayEffect.SetValue("xVolumeTexture", mData.mTexture);
                    mRayEffect.SetValue("xStepSize", mStepsize);
                    mRayEffect.SetValue("xDataSize", mData.mMaxDataSize);
                    mRayEffect.SetValue("xkA", mkA);
                    mRayEffect.SetValue("xkD", mkD);
                    mRayEffect.SetValue("xkS", mkS);
                    mRayEffect.SetValue("xn", mn);
                    mRayEffect.SetValue("xGradDep", mGradDep);


                    numPasses = mRayEffect.Begin(0);
                    for (int i = 0; i < numPasses; ++i)
                    {
                        mRayEffect.BeginPass(i);
                        // The cube is drawn again as the proxy surface; each covered pixel starts
                        // a ray between its front and back texture positions.
                        mDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, 12);
                        mRayEffect.EndPass();
                    }
                    mRayEffect.End();

                    break;
                #endregion
                case RenderMethodEnum.Slice:
                    #region slice
                    // Third step, do the slicing with step1 and step2
                    // disable culling so the slice is visible from both sides
                    mDevice.RenderState.CullMode = Cull.None;
                    // set quad vertex buffer
                    mDevice.SetStreamSource(0, mQuadBuffer, 0);

                    mQuatEffect.Technique = "Slice";
                    mQuatEffect.SetValue("xViewProjection", DXPanel.mView * DXPanel.mProjection);
                    mQuatEffect.SetValue("xWorld", DXPanel.mWorld);

                    //since it is testwise we are taking the same textures as for the other, already prooved methods
                    mQuatEffect.SetValue("xTranferTexture", mTransferTex);
                    mQuatEffect.SetValue("xVolumeTexture", mData.mTexture);

                    numPasses = mQuatEffect.Begin(0);
                    for (int i = 0; i < numPasses; ++i)
                    {
                        mQuatEffect.BeginPass(i);
                        // Two triangles, the six vertices most recently written to mQuadBuffer.
                        mDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
                        mQuatEffect.EndPass();
                    }
                    mQuatEffect.End();
                    mDevice.RenderState.CullMode = Cull.CounterClockwise;
                    break;
                #endregion
                case RenderMethodEnum.MaximumIntensity:
                    #region intensity
                    mIntensityEffect.Technique = "RayTracer";
                    mIntensityEffect.SetValue("xViewport", new Vector4(mDevice.PresentationParameters.BackBufferWidth, mDevice.PresentationParameters.BackBufferHeight, 0, 0));
                    mIntensityEffect.SetValue("xViewProjection", DXPanel.mView * DXPanel.mProjection);
                    mIntensityEffect.SetValue("xWorld", DXPanel.mWorld);
                    mIntensityEffect.SetValue("xFrontTexture", front);
                    mIntensityEffect.SetValue("xBackTexture", back);
                    mIntensityEffect.SetValue("xTranferTexture", mTransferTex);
                    mIntensityEffect.SetValue("xVolumeTexture", mData.mTexture);



                    numPasses = mIntensityEffect.Begin(0);
                    for (int i = 0; i < numPasses; ++i)
                    {
                        mIntensityEffect.BeginPass(i);
                        mDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, 12);
                        mIntensityEffect.EndPass();
                    }
                    mIntensityEffect.End();
                    break;
                #endregion
            }



            // Face textures live in the default pool and are rebuilt each frame, so they are
            // released here right after use.
            front.Dispose();
            back.Dispose();

        }


        /// <summary>
        /// A device has been created, we will set its connection
        /// </summary>
        /// <param name="device"></param>
        public void OnCreateDevice(Device device)
        {
            mDevice = device;

        }


        /// <summary>
        /// Open and load 
        /// </summary>
        /// <param name="filename"></param>
        public void LoadData(string filename)
        {
            mData.OpenFile(mDevice, filename);
            //Volume should reach from -20 to + 20 for a complete representation
            mSize = new Vector3(20, 20, 20);
        }


        /// <summary>
        /// Applies the transfer texture by locking a surface and writing color- and alpha values depending on the density key points ...
        /// </summary>
        /// <param name="Density">A Hashtable (short, DensityLevels) with keys being density and containing DensityLevels objects</param>
        public void SetTransferTexture(Hashtable Density)
        {
            //sort the list that key values are ascending
            ICollection keyColl = Density.Keys;
            // Keys are copied out and sorted because Hashtable enumeration has no order; they must
            // be boxed shorts, or CopyTo into short[] fails.
            short[] keyList = new short[keyColl.Count];
            keyColl.CopyTo(keyList, 0);

            Array.Sort(keyList);

            int keyIndex = 0;

            int[] rect = new int[2] { mTransferTextureSize, mTransferTextureSize };
            int pitch;


            try
            {


                //the hashtable is visually represented by a two dimensional texture
                TextureData[,] img = (TextureData[,])(mTransferTex.LockRectangle(typeof(TextureData), 0, LockFlags.None, out pitch, rect));


                // generate the texture with linear interpolation inbetween key values
                for (int x = 0; x < mTransferTextureSize; x++)
                {
                    // keyIndex only moves forward and by at most one key per column, so keys must
                    // be sorted ascending and at least two must exist; with one key, keyList[1] is
                    // out of range on the first column. Past the last key it stays on that key.
                    if ((int)(keyList[keyIndex] / 399.0 * mTransferTextureSize) < x && keyIndex != 0 && keyIndex < keyList.Length - 1)
                        keyIndex++;
                    else if (keyIndex == 0)
                        keyIndex++;

                    // k is the column's fraction between the previous and the current key, both
                    // mapped from the 0..399 density range onto texture columns. Example with size
                    // 512: keys 0 and 200 map to columns 0 and 256, so column 64 gives k = 64 /
                    // 256 = 0.25. Two keys mapping to the same column make the divisor zero. Past
                    // the last key, k stays 1 and the columns keep that key's colour.
                    double k = Math.Min(1.0, (double)(x - (int)(keyList[keyIndex - 1] / 399.0 * mTransferTextureSize)) / ((int)(keyList[keyIndex] / 399.0 * mTransferTextureSize) - (int)(keyList[keyIndex - 1] / 399.0 * mTransferTextureSize)));

                    DensityLevels upper = (DensityLevels)Density[keyList[keyIndex]];
                    DensityLevels lower = (DensityLevels)Density[keyList[keyIndex - 1]];

                    TextureData td = new TextureData();
                    td.R = (byte)((upper.Color.red * k) + (lower.Color.red * (1 - k)));
                    td.G = (byte)((upper.Color.green * k) + (lower.Color.green * (1 - k)));
                    td.B = (byte)((upper.Color.blue * k) + (lower.Color.blue * (1 - k)));
                    // Alpha levels are taken on a 0..149 scale where 149 gives full transparency
                    // and 0 full opacity; the inverted values are blended by k and scaled to
                    // 0..255. Example: Alpha 0 and 149 at k = 0.5 give 0.5 * 255, stored as 127.
                    td.A = (byte)((((((149 - upper.Alpha) / 149.0) * k) + ((((149 - lower.Alpha)) / 149.0) * (1 - k)))) * 255.0);


                    //For each series of colors, we generate a overcome texture, with distance to the equator going larger
                    //the higher the distance to the equator gets, the lower the alpha factor gets
                    for (int m = 0; m < mTransferTextureSize; m++)
                    {
                        // o runs from 0 up to 511/512 along the second texture axis, so the first
                        // row is fully transparent and the last nearly keeps the full alpha.
                        double o = (double)m / mTransferTextureSize;


                        img[x, m].R = td.R;
                        img[x, m].G = td.G;
                        img[x, m].B = td.B;
                        img[x, m].A = (byte)((td.A) * o);
                    }

                }



                // Un-lock the texture.
                mTransferTex.UnlockRectangle(0);

                // Raised only after the texture is unlocked, so listeners that redraw see the
                // finished map. It throws if nothing is subscribed.
                OnDataChanged(this, new EventArgs());
            }
            catch (DirectXException ex)
            {
                MessageBox.Show(ex.ErrorString);
            }

        }
   

       

        /// <summary>
        /// SliceValue is expected in 0..1. It sets the texture coordinate on the chosen axis, and 2
        /// * SliceValue - 1 maps it to cube positions from -size to +size; 0.5 cuts through the
        /// centre.
        /// </summary>
        public void SetSlicingPlane(float SliceValue, SlicingPlaneEnum Plane)
        {

            if (Plane == SlicingPlaneEnum.xPlane)
            {
                #region x-plane
                Vector3 p0q = new Vector3(mSize.X * ((SliceValue * 2) - 1), mSize.Y, mSize.Z);
                Vector3 p1q = new Vector3(mSize.X * ((SliceValue * 2) - 1), -mSize.Y, mSize.Z);
                Vector3 p2q = new Vector3(mSize.X * ((SliceValue * 2) - 1), mSize.Y, -mSize.Z);
                Vector3 p3q = new Vector3(mSize.X * ((SliceValue * 2) - 1), -mSize.Y, -mSize.Z);


                Vector3 tfq = new Vector3(SliceValue, 1, 1);
                Vector3 tf2q = new Vector3(SliceValue, 0f, 1f);
                Vector3 tf3q = new Vector3(SliceValue, 1, 0);
                Vector3 tf4q = new Vector3(SliceValue, 0, 0);


                VertexFormatTexture3D[] coloredQuadVertices = new VertexFormatTexture3D[6];

                // The triangle order differs between planes so each quad stays valid; culling is
                // off while slices are drawn, so winding does not hide them.
                coloredQuadVertices[0] = new VertexFormatTexture3D(p0q, tfq);
                coloredQuadVertices[1] = new VertexFormatTexture3D(p3q, tf4q);
                coloredQuadVertices[2] = new VertexFormatTexture3D(p1q, tf2q);
                coloredQuadVertices[3] = new VertexFormatTexture3D(p2q, tf3q);
                coloredQuadVertices[4] = new VertexFormatTexture3D(p3q, tf4q);
                coloredQuadVertices[5] = new VertexFormatTexture3D(p0q, tfq);

                mQuadBuffer.SetData(coloredQuadVertices, 0, LockFlags.None);
                #endregion
            }
            else if (Plane == SlicingPlaneEnum.zPlane)
            {
                #region z-plane
                Vector3 p0q = new Vector3(-mSize.X, mSize.Y, mSize.Z * ((SliceValue * 2) - 1));
                Vector3 p1q = new Vector3(-mSize.X, -mSize.Y, mSize.Z * ((SliceValue * 2) - 1));
                Vector3 p2q = new Vector3(mSize.X, mSize.Y, mSize.Z * ((SliceValue * 2) - 1));
                Vector3 p3q = new Vector3(mSize.X, -mSize.Y, mSize.Z * ((SliceValue * 2) - 1));


                Vector3 tfq = new Vector3(0, 1, SliceValue);
                Vector3 tf2q = new Vector3(0f, 0f, SliceValue);
                Vector3 tf3q = new Vector3(1, 1, SliceValue);
                Vector3 tf4q = new Vector3(1, 0, SliceValue);


                VertexFormatTexture3D[] coloredQuadVertices = new VertexFormatTexture3D[6];

                coloredQuadVertices[0] = new VertexFormatTexture3D(p0q, tfq);
                coloredQuadVertices[1] = new VertexFormatTexture3D(p1q, tf2q);
                coloredQuadVertices[2] = new VertexFormatTexture3D(p2q, tf3q);
                coloredQuadVertices[3] = new VertexFormatTexture3D(p1q, tf2q);
                coloredQuadVertices[4] = new VertexFormatTexture3D(p3q, tf4q);
                coloredQuadVertices[5] = new VertexFormatTexture3D(p2q, tf3q);

                mQuadBuffer.SetData(coloredQuadVertices, 0, LockFlags.None);
                #endregion
            }
            else if (Plane == SlicingPlaneEnum.yPlane)
            {
                #region y-plane
                Vector3 p0q = new Vector3(-mSize.X, mSize.Y * ((SliceValue * 2) - 1), mSize.Z);
                Vector3 p1q = new Vector3(mSize.X, mSize.Y * ((SliceValue * 2) - 1), mSize.Z);
                Vector3 p2q = new Vector3(-mSize.X, mSize.Y * ((SliceValue * 2) - 1), -mSize.Z);
                Vector3 p3q = new Vector3(mSize.X, mSize.Y * ((SliceValue * 2) - 1), -mSize.Z);


                Vector3 tfq = new Vector3(0, SliceValue, 1);
                Vector3 tf2q = new Vector3(1, SliceValue, 1);
                Vector3 tf3q = new Vector3(0, SliceValue, 0);
                Vector3 tf4q = new Vector3(1, SliceValue, 0);


                VertexFormatTexture3D[] coloredQuadVertices = new VertexFormatTexture3D[6];

                coloredQuadVertices[0] = new VertexFormatTexture3D(p0q, tfq);
                coloredQuadVertices[1] = new VertexFormatTexture3D(p3q, tf4q);
                coloredQuadVertices[2] = new VertexFormatTexture3D(p2q, tf3q);
                coloredQuadVertices[3] = new VertexFormatTexture3D(p0q, tfq);
                coloredQuadVertices[4] = new VertexFormatTexture3D(p1q, tf2q);
                coloredQuadVertices[5] = new VertexFormatTexture3D(p3q, tf4q);

                mQuadBuffer.SetData(coloredQuadVertices, 0, LockFlags.None);
                #endregion
            }

            // Raised for every plane value; it throws if no listener is attached.
            OnDataChanged(this, new EventArgs());

        }

        /// <summary>
        /// Disposes direct3d objects
        /// </summary>
        /// <param name="disposing"></param>
        public void Dispose(bool disposing)
        {

            // Only managed wrappers are released, and only when disposing is true; any face
            // textures are already freed at the end of each Draw.
            if (disposing)
            {
               
                mQuadBuffer.Dispose();
                mVertexBuffer.Dispose();
                mVertexDecl.Dispose();
                mTransferTex.Dispose();
                mColoredEffect.Dispose();
                mQuatEffect.Dispose();
                mRayEffect.Dispose();
                mIntensityEffect.Dispose();
                
            }

        }

    }
}
