// Gives the metadata string of each drawn area of a magazine.
using UnityEngine;

namespace EduUtils.Interface.VirtualRevista.Areas.Internal
{
    public abstract class AbstractMetadataGenerator : ScriptableObject
    {
        public abstract string Generate(DrawnArea area, int leftPageNumber, int indexOnPage);

        public abstract void Reset();
    }
}
