/*
 * Handler type invoked with a PoolableObject and returning nothing.
 */
using UnityEngine;

namespace HTMLEngine
{
    internal delegate void ObjectPoolHandler(PoolableObject obj);
}
