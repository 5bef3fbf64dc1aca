using System;

/// <summary>
/// Fills a component from one data object.
/// </summary>
public interface IDataBinding
{
	void DataBinding(object param);
}

/// <summary>
/// Every panel: Scene binds it with the show call's parameter, then enters it; it leaves when it
/// is hidden.
/// </summary>
public interface ISceneHandler
{
	void DataBinding(object param);
	void OnEnter();
	void OnLeave();
}

/// <summary>
/// Optional enter and leave animation of a panel. Each method calls its callback when the
/// animation has finished.
/// </summary>
public interface ISceneTweenHandler
{
	void OnEnter(Action callback);
	void OnLeave(Action callback);
}

/// <summary>
/// Marks the game's director that Scene may hold.
/// </summary>
public interface IDirectorHandler
{
}

/// <summary>
/// Marks a per-scene director that Scene may hold.
/// </summary>
public interface ISceneDirectorHandler
{
}
