/// <summary>
/// ゲーム全体の設定値
/// </summary>
public static class GameConfig
{
	/// <summary>デッキに入れられるキャラの最大数</summary>
	public const int NUM_MAX_DECKMEMBER = 6;
}
