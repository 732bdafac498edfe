/*
 * Builds an area's metadata key from its page number and its one-based index on that page, joined
 * by an underscore.
 */
using UnityEngine;
using EduUtils.Interface.VirtualRevista;
using EduUtils.Interface.VirtualRevista.Areas;
using EduUtils.Interface.VirtualRevista.Areas.Internal;

[CreateAssetMenu(fileName = "VirutalBookMetadadaGenerator", menuName = "ScriptableObjects/VirtualBookMetadataGenerator", order = 1)]
public class VirtualBookMetadataGenerator : AbstractMetadataGenerator
{
    public override string Generate(DrawnArea area, int leftPageNumber, int indexOnPage)
    {
        // Right-side areas belong to the page after the left one: left page 4, right side, index 0
        // gives "5_1".
        int pageNumber = (area.Side == Pages.left) ? leftPageNumber : leftPageNumber + 1;
        return string.Format("{0}_{1}", pageNumber, indexOnPage + 1);
    }

    public override void Reset()
    {
    }
}
