namespace Tutor.Logic.ViewModel
{
	/// <summary>
	/// 登录方式。
	/// </summary>
	public enum LoginWays
	{
		/// <summary>
		/// 密码登陆。
		/// </summary>
		Password = 1,

		/// <summary>
		/// 短信登陆。
		/// </summary>
		Verification = 2,

		/// <summary>
		/// 直接登录。
		/// </summary>
		Token = 3
	}
}
