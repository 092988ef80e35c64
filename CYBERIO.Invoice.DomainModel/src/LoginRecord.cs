namespace CYBERIO.Invoice
{
	/// <summary>
	/// 登入紀錄
	/// </summary>
	public class LoginRecord
	{

	}
}
