/// <summary>
/// Vehicles that clear themselves away after a crash when the player continues.
/// </summary>
public interface Destroyable {
	void DestroyUrself();
}
