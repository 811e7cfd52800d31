/*
 * Drives screen navigation by keeping one active View under this object and swapping it through
 * pooled instances. Each switch records the target index, parameters and callback, then updates a
 * static back-stack of view indices. If a view is showing, the switch plays its walk-out, releases
 * it to the pool, and then loads the next view. The next view is spawned by name, placed
 * off-screen, set up, and then walked in. The callback runs only after the new view finishes
 * walking in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using PathologicalGames;
using DG.Tweening;

/// <summary>
/// Parameter object passed unchanged to the next view's Setup.
/// </summary>
public class ViewParams {
}

public class BattleView : View {
}

//display View on screen
public  class ViewManager : SingletonMono<ViewManager>  {
	public ViewIndex currentViewIndex;
	/// <summary>
	/// Position far off to the left, so a freshly spawned view stays out of sight until its walk-in
	/// begins.
	/// </summary>
	private Vector3 DEFAULT_WALKIN = new Vector3 (-1000000, 0, 0); 
    private Vector3 DEFAULT_WALKOUT = Vector3.zero; 
	private System.Action switchAction;

    private Dictionary<ViewIndex, string> mapViewID;
	private View currentView;
	private View nextView;
	private ViewParams nextViewParams;

    private SpawnPool spawnPool;

	/// <summary>
	/// Moves a view to the origin under this object; the walk-in calls this just before the
	/// transition.
	/// </summary>
	private void setParentCurrentView(View view)
	{
		view.transform.SetParent(this.gameObject.transform);
		view.transform.localScale = Vector3.one;
		view.transform.localPosition = DEFAULT_WALKOUT;
	}

	// Use this for initialization
	void Start()
	{
		StartCoroutine(ExecuteAwake());
	}

	IEnumerator ExecuteAwake()
	{
        // Waits one frame before building the map and reading the pool.
        yield return new WaitForEndOfFrame();
        mapViewID = new Dictionary<ViewIndex, string>();
        stackView = new List<ViewIndex>();
        mapViewID[ViewIndex.EmptyView] = "EmptyView";
        mapViewID[ViewIndex.MenuView] = "MenuView";
        mapViewID[ViewIndex.ArcadeView] = "ArcadeView";
        mapViewID[ViewIndex.VersusView] = "VersusView";
        mapViewID[ViewIndex.PrepareFightView] = "PrepareFightView";
        mapViewID[ViewIndex.SettingView] = "SettingView";
        mapViewID[ViewIndex.CreditView] = "CreditView";
        mapViewID[ViewIndex.PauseView] = "PauseView";
        mapViewID[ViewIndex.HelpView] = "HelpView";
        mapViewID[ViewIndex.SelectModeView] = "SelectModeView";
        mapViewID[ViewIndex.ShopView] = "ShopView";
		mapViewID[ViewIndex.RewardView] = "RewardView";
		mapViewID[ViewIndex.IAPShopView] = "IAPShopView";
		mapViewID[ViewIndex.TutorialView] = "TutorialView";
		mapViewID[ViewIndex.CasinoView] = "CasinoView";

        // The pool must already be registered under this name, or the lookup fails before the
        // first switch.
        spawnPool = PoolManager.Pools["ViewManager"];

        SwitchView(currentViewIndex);
        yield break;
	}

	/// <summary>
	/// Promotes the pending view to current and runs its walk-in hooks in order, waiting for as
	/// long as WalkIn reports.
	/// </summary>
	IEnumerator ExecuteWalkIn()
	{
		currentView = nextView;
		currentView.viewID = currentViewIndex;
		nextView = null;

		// PreWalkIn	
		currentView.PreWalkIn();

		// set parent
		setParentCurrentView(currentView);

		// transition walk in
        yield return new WaitForSeconds(this.currentView.WalkIn());

		// WalkedIn
		this.currentView.WalkedIn();
        // The callback fires only after the new view has fully walked in.
        if (this.switchAction != null)
        {
            this.switchAction();
        }
	}

    /// <summary>
    /// Tears down the current view in hook order, leaving a frame between steps, then starts
    /// loading the next view.
    /// </summary>
    IEnumerator ExecuteWalkOut()
    {
        this.currentView.PreWalkOut();
        yield return new WaitForSeconds(this.currentView.WalkOut());
        this.currentView.WalkedOut();
        yield return null;
        this.currentView.SwitchingView();
        yield return null;

        if (this.currentView != null)
		{
			//unload texture
			Texture2D[] textures = this.currentView.texturesUnloadWhenDestroy; 
			for (int i = 0; i < textures.Length; i++)
			{
				if (textures[i] != null)
				{
					Resources.UnloadAsset(textures[i]);
				}
			}

			// Returns the instance to the pool instead of destroying it.
			spawnPool.Despawn (this.currentView.transform);
		}
		this.currentView = null;
		yield return null;

		this.clearStack (false);
		loadNextView();
		yield return null;
    }

	/// <summary>
	/// Same parenting as for the current view, but at the off-screen walk-in position.
	/// </summary>
	void setParentView(View view)
	{
		view.transform.SetParent(this.gameObject.transform);
		view.transform.localScale = Vector3.one;
		view.transform.localPosition = DEFAULT_WALKIN;
	}

	//---------------------------- SWITCH VIEW ---------------------------------
    public static List<ViewIndex> stackView = new List<ViewIndex>();

	/// <summary>
	/// Clears the history first, so going back cannot return to any earlier view.
	/// </summary>
	public static void BackEmptyWithView(ViewIndex viewID, ViewParams viewParams = null, System.Action switchAction = null)
	{
        stackView.Clear();
        SwitchView(viewID, viewParams, switchAction);
    }

	//public method
	public static void SwitchView(System.Action switchAction)
	{
		// Switches to the empty view, which is useful when only the callback matters.
		SwitchView(ViewIndex.EmptyView, null, switchAction);
	}

	public static void SwitchView(ViewIndex viewID)
	{
		SingletonMono<ViewManager>.I.switchView(viewID, null, null);
	}

	public static void SwitchView(ViewIndex viewID, System.Action switchAction)
	{
		SingletonMono<ViewManager>.I.switchView(viewID, null, switchAction);
	}

	public static void SwitchView(ViewIndex viewID, ViewParams viewParams, System.Action switchAction = null)
	{
		SingletonMono<ViewManager>.I.switchView(viewID, viewParams, switchAction);
	}
	
	// method private
	private void switchView(ViewIndex viewID, ViewParams viewParams, System.Action switchAction)
	{
		// Stops any transition still running; both were started by name, so stopping by name
		// works.
		StopCoroutine("ExecuteWalkIn");
		StopCoroutine("ExecuteWalkOut");

		this.currentViewIndex = viewID;
		this.nextViewParams = viewParams;
		this.switchAction = switchAction;

        // Back-stack rule: if the target is the top entry, pop it; otherwise push the view being
        // left. Example: going Menu to Shop pushes Menu, and going back to Menu pops it, leaving
        // the stack empty.
        if (stackView.Count > 0)
        {
            int index = stackView.Count - 1;
            if (stackView[index] == this.currentViewIndex)
            {
                // view AAA_1 -> AAA_2 -> AAA_1
                stackView.RemoveAt(index); // delete AAA_1 in stack
            }
            else
            if (this.currentView != null)
			{
				stackView.Add(this.currentView.viewID);
            }
        }
		else
		if(this.currentView != null)
		{
            stackView.Add(this.currentView.viewID);
        }

		// With no view showing, as on the first switch, there is nothing to walk out.
		if (this.currentView == null)
		{
			loadNextView ();
		}
		else
		{
    		StartCoroutine("ExecuteWalkOut");
		}
	}

	public static void RefreshView()
	{
		SingletonMono<ViewManager>.I.refreshView();
	}

	private void loadNextView()
	{
		// Returns any pending view that never walked in to the pool before spawning a replacement.
		if (this.nextView != null)
		{
			spawnPool.Despawn(this.nextView.transform);
		}
		// The prefab name comes from the index map; an index that is not in the map throws.
		this.nextView = spawnPool.Spawn(mapViewID[currentViewIndex]).GetComponent<View>();
		if (this.nextView == null)
		{
			Debug.LogError("[ViewManager] Not found " + currentViewIndex.ToString());
			return;
		}
		setParentView(this.nextView);
		this.nextView.Setup(this.nextViewParams);
		StartCoroutine("ExecuteWalkIn");
	}

	void clearStack([System.Runtime.InteropServices.OptionalAttribute] bool isDeteryMain)
	{
	}

	/// <summary>
	/// Requires at least one entry in the stack. The top entry equals the target, so switchView
	/// pops it.
	/// </summary>
	public static void SwitchPrevious(ViewParams viewParams = null, System.Action switchAction = null)
	{
        int index = stackView.Count - 1;
        ViewIndex viewIndex = stackView[index];
        SwitchView(viewIndex, viewParams, switchAction);
    }

	// ----------------------- END -----------------------------------
	private void refreshView()
	{
		// Does nothing while no view is active, for example during a transition.
		if (this.currentView != null)
		{
			this.currentView.Refresh();
		}
	}
}
