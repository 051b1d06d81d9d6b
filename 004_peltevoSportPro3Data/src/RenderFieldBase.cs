namespace peltevo.SportPro3.Data
{
	public partial class RenderFieldBase
	{
		/// <summary>
		/// Informational object with all the data about the current score. For example: 
		/// HitCount, PointCount, etc...
		/// </summary>
		protected FieldInfo oFieldInfo;
		protected FieldRectangle m_rFieldRect;
		protected FieldPoint m_pFieldOffset;
		protected FieldPoint m_pDisplayOffset;
		protected FieldSize m_sizeDisplay;

		public FieldRectangle FieldRect
		{
			get { return m_rFieldRect; }
		}

		public FieldSize DisplaySize
		{
			get { return m_sizeDisplay; }
			set { m_sizeDisplay = value; }
		}

		public FieldPoint FieldOffset
		{
			get { return m_pFieldOffset; }
			set { m_pFieldOffset = value; }
		}

		public FieldPoint DisplayOffset
		{
			get { return m_pDisplayOffset; }
			set { m_pDisplayOffset = value; }
		}

		public RenderFieldBase()
		{
			
		}

		/// <summary>
		/// Initializes the object. **DIVIDE IMPORTANT ONE TIME OPERATIONS INTO INIT METHOD
		/// AND RENDER METHOD DEPENDING ON IF THE OPERATION SHOULD BE DONE ONLY ONCE OR
		/// IF IT DEPENDS ON THE CURRENT RENDER CHARACTERISTICS.
		/// </summary>
		/// <param name="oInfo"></param>
		/// <param name="pointOffset"></param>
		public virtual void Init(FieldInfo oInfo, FieldPoint pointOffset)
		{
			oFieldInfo = oInfo;
			// With no objects the field rectangle is left unchanged. Otherwise the bounds of the
			// first object are used.
			if (oFieldInfo.Objects.Count > 0)
			{
				ObjectInfo rInfo = oFieldInfo.Objects[0];
				// One is added to the right and bottom, so the rectangle covers the last pixel of
				// the box.
				m_rFieldRect = new FieldRectangle(rInfo.BoxLeft, rInfo.BoxTop, 
					rInfo.BoxRight + 1, rInfo.BoxBottom + 1);
			}
			m_pFieldOffset = pointOffset;
		}

		/// <summary>
		/// Renders all the objects stored in the oFieldInfo using the display size given.
		/// </summary>
		/// <param name="sizeDisplay"></param>
		/// <returns></returns>
		public virtual bool Render(FieldSize sizeDisplay)
		{ 
			m_sizeDisplay = sizeDisplay;
			return Render();
		}
	}
}
