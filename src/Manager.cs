/// <summary>
/// Base for manager singletons, requiring a parameterless constructor and adding nothing.
/// </summary>
public abstract class Manager<T>:Singleton<T> where T:new(){

}
