using UnityEngine;

/// <summary>
/// Holds the time-of-day weathers (0 day, 1 afternoon, 2 night) and applies the chosen one to the
/// sun light and the player's car controller.
/// </summary>
public class ClimateController : MonoBehaviour
{
	public static ClimateController Instance;

	[SerializeField]
	private Weather[] weathers;
	[SerializeField]
	private Light sun;
	[SerializeField]
	private PlayerCarController playerCarController;

	private int weatherType;

	void Awake()
	{
		Instance = this;
	}

	public void SetWeatherType(int type)
	{
		weatherType = type;
	}

	public void SetWeather()
	{
		weathers[weatherType].Activate(sun, playerCarController);
	}
}
