using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene, empty PlayerPrefs and a ready ad service, with the start's scenes
// registered as its build settings, and reads what the program prints.
public abstract class GameTest
{
	protected readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Advertisement.ready = true;
		Advertisement.result = ShowResult.Finished;
		LevelController.levelWaveNumber = 0;
		Time.timeScale = 1;
		Program.Register();
		Scene(() => { });
	}

	protected static void Scene(System.Action build)
	{
		SceneManager.scenes.Add(build);
		SceneManager.LoadScene(SceneManager.scenes.Count - 1);
	}

	// Loads a scene of the start and runs its first frame.
	protected static void Load(int scene)
	{
		SceneManager.LoadScene(scene);
		Engine.Run(0.02f);
	}

	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
	protected static string Text(string name) => Find<UILabel>(name).text;
	protected static float Alpha(string name) => Find<UIPanel>(name).alpha;
	protected static Vector3[] Spawned(string name) =>
		Engine.objects.Where(g => g.name == name + "(Clone)" && g.activeInHierarchy).Select(g => g.transform.position).ToArray();
}
