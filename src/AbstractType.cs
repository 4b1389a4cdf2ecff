using UnityEngine;

/// <summary>
/// Base for game modes; every hook is an empty virtual, so a mode overrides only the events it
/// reacts to.
/// </summary>
public abstract class AbstractType  {
	public int killsCount = 0; // number of killed enemies
	public int headshotsCount = 0; // number of headshots
	public int currentWave = 0; // the index of the current wave
	protected int currentWaveEnemyCount = 0; // the number of enemies spawned in the current wave
	/// <summary>
	/// BattleType wins once its defeated count reaches this value.
	/// </summary>
	public int registeredBornPositionsCount = 0; // the number of registered enemy born positions in the scene
	public float surviveTime = 0f; // total survive time

	public virtual void gameStart() {}
	public virtual void checkWin() {}
	public virtual void addKill() {}
	public virtual void addCurrentWaveEnemyCount(int ammount) {}
	public virtual void timerFinished() {}
	public virtual void enterPositionEvent(string info) {}
	public virtual void shotEvent(string info) {}
	public virtual void bornPositionDefeatedEvent() {}
}
