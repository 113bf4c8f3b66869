using UnityEngine;

public class WheelResourcePaths {
	/// <summary>
	/// Each value is the wheel id of the path with the same number, its slot in CarResourceManager's
	/// wheel list, so adding a wheel means adding both.
	/// </summary>
	public enum WheelPos
	{
		Wheel1,
		Wheel2,
		Wheel3,
		Wheel4,
		Wheel5,
		Wheel6,
		Wheel7,
		Wheel8,
		Wheel9,
		Wheel10
	}

	public const string Wheel1Path = "Cars/Tests/Wheels/Wheel1";
	public const string Wheel2Path = "Cars/Tests/Wheels/Wheel2";
	public const string Wheel3Path = "Cars/Tests/Wheels/Wheel3";
	public const string Wheel4Path = "Cars/Tests/Wheels/Wheel4";
	public const string Wheel5Path = "Cars/Tests/Wheels/Wheel5";
	public const string Wheel6Path = "Cars/Tests/Wheels/Wheel6";
	public const string Wheel7Path = "Cars/Tests/Wheels/Wheel7";
	public const string Wheel8Path = "Cars/Tests/Wheels/Wheel8";
	public const string Wheel9Path = "Cars/Tests/Wheels/Wheel9";
	public const string Wheel10Path = "Cars/Tests/Wheels/Wheel10";
}
