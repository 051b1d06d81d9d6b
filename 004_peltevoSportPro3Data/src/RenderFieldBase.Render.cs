namespace peltevo.SportPro3.Data
{
	public partial class RenderFieldBase
	{
		/// <summary>
		/// Renders the field at the current DisplaySize. The base has no drawing engine and
		/// renders nothing; the renderers of the drawing library override this.
		/// </summary>
		/// <returns>true when the field was rendered</returns>
		public virtual bool Render()
		{
			return false;
		}
	}
}
