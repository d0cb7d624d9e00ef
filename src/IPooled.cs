/// <summary>
/// ObjectPool.Spawn calls OnSpawn on each implementing component after it reactivates the object.
/// </summary>
public interface IPooled {
    void OnSpawn(ObjectPool pool);
}
