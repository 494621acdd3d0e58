/*
 * Declares a coroutine-style caching method that returns an IEnumerator to step through.
 */
using System.Collections;



public interface IResCacher
{
    IEnumerator cacheData();
}
