using UnityEngine;

/// <summary>
/// Shows the player's coins with a coin button. Coins not yet shown (the malus) are left out of
/// the display until RemoveCoinMalus counts them in.
/// </summary>
public class CoinCounter
{
	public MenuButton m_button;
	private FFontEngine m_fontEngine;
	private int m_textId;
	private int m_malus;

	public CoinCounter(Vector2 pos, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine, float scale, FSpriteEngine shopSpriteEngine, int coinsNotShown)
	{
		m_fontEngine = fontEngine;
		m_malus = coinsNotShown;
		m_button = new MenuButton(FrameData.get(SpriteFrame.SHOP_COIN), pos + new Vector2(45f, 0f) * Main.m_globalSizeScale, scale, entityEngine, shopSpriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		m_textId = fontEngine.createDropShadowString((Options.s_coins - m_malus).ToString(), pos, scale * Main.m_globalSizeScale, Colors.coinCounterText, FAlign.CENTER, FAlign.CENTER);
	}

	public void RemoveCoinMalus(int frames)
	{
		m_malus = 0;
		m_fontEngine.updateDropShadowString(m_textId, Options.s_coins.ToString(), 1f, Colors.coinCounterText, FAlign.CENTER, FAlign.CENTER);
	}

	/// <summary>
	/// Shows the player's coins of this frame, less the malus.
	/// </summary>
	public void update()
	{
		m_fontEngine.updateDropShadowString(m_textId, (Options.s_coins - m_malus).ToString(), 1f, Colors.coinCounterText, FAlign.CENTER, FAlign.CENTER);
	}

	public void destroy()
	{
		m_fontEngine.removeStringWithAnchor(m_textId);
		m_button.destroy();
	}
}
