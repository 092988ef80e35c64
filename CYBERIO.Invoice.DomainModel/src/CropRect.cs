namespace CYBERIO.Invoice
{
	/// <summary>
	/// 掃描裁切範圍
	/// </summary>
	public class CropRect
	{

	}
}
