/*
 * Pool closed over PartItem, the concrete type that PartSpawner lists and serializes.
 */
using System;

namespace Assets.Scripts
{
    [Serializable]
    public class PoolOfParts : Pool<PartItem>
    {
    }
}
