/// <summary>
/// インストール経路（インストールリファラの c / a / p）
/// </summary>
public class UserFromAttributeData
{
	public string fromCode;
	public string fromAffiliate;
	public string fromParam;
}
