/*
 * Base class for panels, with empty virtual enter, pause, resume and exit hooks for subclasses to
 * override.
 */
using UnityEngine;using System;using System.Collections;using System.Collections.Generic;using UnityEngine.SceneManagement;
public class BasePanel:MonoBehaviour
{		
	public  virtual void OnEnter(){}
    public  virtual void OnPause(){}		
	public  virtual void OnResume(){}
    public virtual void OnExit(){}
		
}
