/// <summary>
/// 资源数据: what IResUser.setResourcesData hands to a resource user and releaseResourcesData
/// takes back. Nothing in the project reads members of it.
/// </summary>
public class ResourcesData
{
}
