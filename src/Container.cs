/// <summary>
/// 容器接口
/// </summary>
public interface Container
{
    /// <summary>
    /// 容器大小
    /// </summary>
    /// <returns> 0 - n</returns>
	int size();

    /// <summary>
    /// 是否为空
    /// </summary>
    /// <returns>true - 为空 false - 不为空</returns>
    bool isEmpty();

    /// <summary>
    /// 是否已满
    /// </summary>
    /// <returns>true - 已满 false - 未满</returns>
    bool isFull();

    /// <summary>
    /// 容器内是否存在
    /// </summary>
    /// <param name="obj">查找目标</param>
    /// <returns>true - 存在 false - 不存在</returns>
    bool contain(object obj);

    /// <summary>
    /// 添加对象到容器
    /// </summary>    
    /// <param name="obj">添加的对象</param>
    /// <returns>true - 添加成功 false - 添加失败</returns>
    bool add(object obj);

    /// <summary>
    /// 从容器内获取一个对象
    /// </summary>
    /// <returns>容器内的一个对象</returns>
    object get();

    /// <summary>
    /// 从容器内移除一个对象
    /// </summary>
    object remove();

    /// <summary>
    /// 清空
    /// </summary>
    void clear();
}
