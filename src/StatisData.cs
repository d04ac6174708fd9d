/// <summary>
/// Per-character fight totals: survival time, damage dealt, damage taken.
/// </summary>
public class StatisData {
	public int id;
	public float time;
	public float output;
	public float suffer;
	public StatisData() {
	}
	public void Reset(){
		id = 0;
		time = 0f;
		output = 0f;
		suffer = 0f;
	}
}
