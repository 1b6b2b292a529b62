using UnityEngine;
using UnityEngine.UI;

namespace BE
{
/// <summary>
/// Double or nothing: the player picks red (0) or black (1); a matching draw doubles the pending
/// win, any other loses it.
/// </summary>
public class UIDoubleGame : MonoBehaviour
{
	public static UIDoubleGame instance;

	public GameObject DoubleGamePanel;
	public Text textWin;
	public Text textResult;

	double win;

	void Awake()
	{
		instance = this;
	}

	public static void Show(double _win)
	{
		instance.win = _win;
		instance.textWin.text = Helper.FormatCurrency(_win);
		instance.textResult.text = string.Empty;
		instance.DoubleGamePanel.SetActive(true);
	}

	public void OnButtonColor(int colour)
	{
		SoundManager.instance.PlayThisSound("ButtonClick");
		int drawn = Random.Range(0, 2);
		SceneSlotGame.instance.OnDoubleGameEnd(drawn == colour ? win : -win);
		textResult.text = (drawn == 0 ? "Red" : "Black") + (drawn == colour ? ": you win " : ": you lose ") + Helper.FormatCurrency(win);
		StartCoroutine(Helper.InvokeInSeconds(2f, () =>
		{
			DoubleGamePanel.SetActive(false);
		}));
	}
}
}
