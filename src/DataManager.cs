/*
 * init creates and initializes the current User, which getCurUser then returns to callers.
 */
using UnityEngine;

public class DataManager
{
	private User curUser;

	public void init()
	{
		initScene();
		initUser();
	}

	private void initScene()
	{
		
	}

	private void initUser()
	{
		curUser = new User();
		curUser.init();
	}

	public User getCurUser()
	{
		return this.curUser;
	}
}
