using UnityEngine;

/// <summary>
/// One player's combo chain. Each balloon hit (getCombo) extends the chain; the chain breaks
/// when no balloon is hit for COMBOTIME seconds or when StopCombo is called. Every chained hit
/// after the first charges the red, blue and yellow skill bars by CHARGE, up to 100 (full).
/// update() times the chain and shows the bars on the UI when they change.
/// </summary>
public class Combo
{
	const float COMBOTIME = 3f;
	const float CHARGE = 10f;

	public UIControl uicontrol;
	public int blueComboCount;
	public int maxCombo;
	public float redComboProgress;
	public float blueComboProgress;
	public float yellowComboProgress;

	float lastTime;
	float shownRed = -1f;
	float shownBlue = -1f;
	float shownYellow = -1f;

	public void update()
	{
		if (blueComboCount > 0)
		{
			lastTime -= Time.deltaTime;
			if (lastTime <= 0f)
			{
				StopCombo();
			}
			else
			{
				uicontrol.UpdateComboLastValue(lastTime / COMBOTIME, Color.blue);
			}
		}
		shownRed = showProgress(redComboProgress, shownRed, Color.red);
		shownBlue = showProgress(blueComboProgress, shownBlue, Color.blue);
		shownYellow = showProgress(yellowComboProgress, shownYellow, Color.yellow);
	}

	float showProgress(float progress, float shown, Color c)
	{
		if (progress != shown)
		{
			uicontrol.UpdateSliderValue(progress / 100f, c);
			if (progress == 100f)
			{
				uicontrol.ShowSkill(c);
			}
		}
		return progress;
	}

	public void getCombo(Vector2 pos)
	{
		blueComboCount++;
		lastTime = COMBOTIME;
		if (blueComboCount > maxCombo)
		{
			maxCombo = blueComboCount;
		}
		if (blueComboCount > 1)
		{
			redComboProgress = Mathf.Min(redComboProgress + CHARGE, 100f);
			blueComboProgress = Mathf.Min(blueComboProgress + CHARGE, 100f);
			yellowComboProgress = Mathf.Min(yellowComboProgress + CHARGE, 100f);
		}
	}

	public int getComboCount()
	{
		return blueComboCount;
	}

	public void StopCombo()
	{
		blueComboCount = 0;
		lastTime = 0f;
		uicontrol.UpdateComboLastValue(0f, Color.blue);
	}

	public void elimilateEnergy(Color c)
	{
		if (c == Color.red)
		{
			redComboProgress = 0f;
		}
		else if (c == Color.blue)
		{
			blueComboProgress = 0f;
		}
		else if (c == Color.yellow)
		{
			yellowComboProgress = 0f;
		}
	}
}
