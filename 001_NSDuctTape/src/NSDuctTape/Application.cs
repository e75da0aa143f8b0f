namespace NSDuctTape
{
	
	/// <summary>
	/// ネイティブ ⇔ C# 間でデータを教え合う
	/// </summary>
	public static class Application
	{
		/// <summary>
		/// 初期化処理
		/// </summary>
		public static void Init()
		{
			// finally is empty, so an exception from Initialize still reaches the caller.
			try
			{
				Registrar.Initialize();
			}
			finally
			{
				
			}
		}
	}
	
}
