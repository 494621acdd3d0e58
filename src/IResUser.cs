/// <summary>
/// Pairs a method that receives ResourcesData with a matching release method.
/// </summary>
public interface IResUser
{
    void setResourcesData(ResourcesData resData);

    void releaseResourcesData();
}
