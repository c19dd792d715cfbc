/*
 * Static registry of the game managers, used by GameController. InitializeAll runs them in
 * registration order and stops at the first failure. ResetAll resets each one. RemoveAll finalizes
 * each one and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
public static class ManagersList
{
	public static List<CommonManager> Managers = new List<CommonManager>();
	public static void Add(CommonManager manager)
	{
		Managers.Add(manager);
	}
	public static void Remove(CommonManager manager)
	{
		Managers.Remove(manager);
	}
	public static bool InitializeAll()
	{
		for (int i = 0; i < Managers.Count; ++i)
		{
			if (Managers[i].Initialize())
			{
				Debug.Log($"{Managers[i].Name} initialized");
			}
			else
			{
				Debug.Log($"{Managers[i].Name} failed to initialize");
				return false;
			}
		}
		return true;
	}
	public static void ResetAll()
	{
		for (int i = 0; i < Managers.Count; ++i)
		{
			Managers[i].Reset();
		}
	}
	public static void RemoveAll()
	{
		for (int i = 0; i < Managers.Count; ++i)
		{
			Managers[i].FinalizeManager();
		}

		Managers.Clear();
	}
}
