/*
 * Checks area naming: a right area on page 12 with index 2 gives 13_3, while a left area with
 * index 0 stays on page 12, giving 12_1.
 */
using EduUtils.Interface.VirtualRevista;
using EduUtils.Interface.VirtualRevista.Areas;
using UnityEngine;
using Xunit;

public class VirtualBookMetadataGeneratorTest
{
    [Fact]
    public void AnAreaIsNamedByItsPageAndItsIndexFromOne()
    {
        var generator = ScriptableObject.CreateInstance<VirtualBookMetadataGenerator>();
        Assert.Equal("13_3", generator.Generate(new DrawnArea { Side = Pages.right }, 12, 2));
        Assert.Equal("12_1", generator.Generate(new DrawnArea { Side = Pages.left }, 12, 0));
    }
}
