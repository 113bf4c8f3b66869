// The SDK test-suite scene: one object with AVTestSuite, drawn with GUILayout.
using UnityEngine;

static class TestSuiteScene
{
	public static void Build()
	{
		EngineLoop.BeginLoad();
		Kit.Add<AVTestSuite>("AVTestSuite");
		EngineLoop.EndLoad();
	}
}
