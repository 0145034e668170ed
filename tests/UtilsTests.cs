/*
 * Unit checks for the game's helper code run inside the engine. They cover the bit streams' round
 * trip, resets and word padding, the small value helpers, the object pool, scene queries by tag
 * and through children, and the two comparers. They also cover indexed lists of components and
 * their indices, light shaft mesh building and batching, and localised text lookup and formatting.
 * Checkpoint is declared here so that IndexedMonoBehaviour can be tried on a second type, one that
 * sorts by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Adds nothing to its base; the test expects its All list sorted by object name.
/// </summary>
public class Checkpoint : IndexedMonoBehaviour<Checkpoint>
{
}

public class UtilsTests : EngineTest
{
    [Fact]
    public void BitStreamsReadBackValuesOfAnyWidth()
    {
        // Signed values written in fewer bits, such as -3 in 5, read back with their sign, so each
        // read must use the width it was written with.
        BitOutputStream output = new BitOutputStream(4);
        output.Write(5u, 3);
        output.Write(-3, 5);
        output.Write(-123456789, 32);
        output.Write((ushort)65535);
        output.Write((short)-2);
        output.Write((byte)200);
        output.Write((sbyte)-100);
        output.Write(1.5f);
        output.Write(true);
        output.Write(-7);

        BitInputStream input = new BitInputStream(output.ToByteArray());
        Assert.Equal(5u, input.ReadUInt(3));
        Assert.Equal(-3, input.ReadInt(5));
        Assert.Equal(-123456789, input.ReadInt(32));
        Assert.Equal((ushort)65535, input.ReadUShort());
        Assert.Equal((short)-2, input.ReadShort());
        Assert.Equal((byte)200, input.ReadByte());
        Assert.Equal((sbyte)-100, input.ReadSByte());
        Assert.Equal(1.5f, input.ReadFloat());
        Assert.True(input.ReadBool());
        Assert.Equal(-7, input.ReadInt());
        // Reset rewinds to the first bit, so the first value reads again.
        input.Reset();
        Assert.Equal(5u, input.ReadUInt(3));
    }

    [Fact]
    public void BitOutputResetDropsAPartWord()
    {
        BitOutputStream output = new BitOutputStream(16);
        output.Write(7u, 3);
        output.Reset();
        output.Write((byte)0);

        // Reset dropped the three pending bits, and one byte written still comes out as four zero
        // bytes: output is padded to a whole 32-bit word.
        Assert.Equal(new byte[4], output.ToByteArray());
    }

    [Fact]
    public void ValueHelpersGiveTheResultsTheirSummariesGive()
    {
        // Equal neighbours still count as ordered.
        Assert.True(ArrayUtils.IsOrdered(new[] { 1, 2, 2 }, Comparer<int>.Default));
        Assert.False(ArrayUtils.IsOrdered(new[] { 2, 1 }, Comparer<int>.Default));
        Assert.Equal(0, ArrayUtils.Length<int>(null));
        Assert.Null(ArrayUtils.ToObjectList<string>(null));
        Assert.Equal(new object[] { "a" }, ArrayUtils.ToObjectList(new List<string> { "a" }));
        // 7 is 0b111, so its lowest zero bit is 3; 6 is 0b110, giving 0; 11 is 0b1011, with three
        // bits set.
        Assert.Equal((3, 0, 3), (BitUtils.LowestZeroBitIndex(7), BitUtils.LowestZeroBitIndex(6), BitUtils.BitCount(11)));

        Bounds bounds = BoundsUtils.BoundsFromMinMax(Vector3.zero, new Vector3(2.0f, 4.0f, 6.0f));
        BoundsUtils.BoundsFromMinMax(Vector3.zero, new Vector3(2.0f, 4.0f, 6.0f), out Bounds outBounds);
        // From min (0, 0, 0) and max (2, 4, 6): center (1, 2, 3) and half-size extents (1, 2, 3).
        Assert.Equal((1.0f, 2.0f, 3.0f), (bounds.center.x, bounds.center.y, bounds.center.z));
        Assert.Equal((1.0f, 2.0f, 3.0f), (bounds.extents.x, bounds.extents.y, bounds.extents.z));
        Assert.Equal(bounds, outBounds);

        Color colour = ColourUtils.LerpNoClamp(new Color(0.0f, 0.0f, 0.0f, 0.0f), new Color(0.5f, 1.0f, 0.0f, 0.5f), 2.0f);
        // With t = 2 and no clamping, each channel is a + (b - a) * 2: red 0.5 * 2 = 1, green 1 *
        // 2 = 2, alpha 0.5 * 2 = 1.
        Assert.Equal(new Color(1.0f, 2.0f, 0.0f, 1.0f), colour);

        string a = "a", b = "b";
        CoreUtils.Swap(ref a, ref b);
        Assert.Equal(("b", "a"), (a, b));
        Assert.Equal(new byte[] { 0x41, 0x42, 0x43, 0x44 }, CoreUtils.MakeFourCC("ABCD"));
        // A code of three characters is expected to give four zero bytes, not a padded code.
        Assert.Equal(new byte[4], CoreUtils.MakeFourCC("ABC"));
        // 0x3F800000 is the IEEE 754 single-precision bit pattern of 1.0.
        Assert.Equal(0x3F800000u, FloatUtils.FloatToBits(1.0f));
        Assert.Equal(-2.5f, FloatUtils.BitsToFloat(FloatUtils.FloatToBits(-2.5f)));
    }

    [Fact]
    public void PoolAllocatesUntilEmptyAndReusesWhatIsFreed()
    {
        // Registers the prefab under the resource name that the pool loads.
        Engine.s_resources["Bullet"] = Engine.Prefab("Bullet");
        GameObject parent = new GameObject("Pool");
        GameObjectPool pool = new GameObjectPool(parent, "Bullet", 2);
        // The pool makes both objects up front as inactive children of the parent.
        Assert.Equal(2, parent.transform.GetChildCount());
        Assert.False(parent.transform.GetChild(0).gameObject.activeInHierarchy);

        GameObject first = pool.AllocateObject();
        Assert.True(first.activeInHierarchy);
        Assert.NotNull(pool.AllocateObject());
        // With both objects handed out the pool is empty and gives null.
        Assert.Null(pool.AllocateObject());

        Assert.True(pool.FreeObject(first));
        // Freeing an object that is already free returns false.
        Assert.False(pool.FreeObject(first));
        Assert.False(first.activeInHierarchy);
        // The freed object is the one handed out again.
        Assert.Same(first, pool.AllocateObject());
    }

    [Fact]
    public void SceneQueriesFindByTagAndInChildrenAndDestroyChildren()
    {
        GameObject root = new GameObject("Root");
        root.tag = "Player";
        Light rootLight = root.AddComponent<Light>();
        GameObject child = new GameObject("Child");
        child.transform.parent = root.transform;
        Light childLight = child.AddComponent<Light>();
        MeshFilter filter = child.AddComponent<MeshFilter>();

        Assert.Same(rootLight, GameObjectUtils.FindComponentWithTag<Light>("Player"));
        Assert.Equal(new[] { rootLight }, GameObjectUtils.FindComponentsWithTag<Light>("Player"));
        // No object tagged Player has a MeshFilter of its own, and the expected result is null
        // rather than an empty array.
        Assert.Null(GameObjectUtils.FindComponentsWithTag<MeshFilter>("Player"));
        Assert.Null(GameObjectUtils.FindComponentWithTag<Light>("Enemy"));
        Assert.Same(filter, GameObjectUtils.GetComponentInChildren<MeshFilter>(root));
        // The search includes the root itself, root first and then its child.
        Assert.Equal(new[] { rootLight, childLight }, GameObjectUtils.GetComponentsInChildren<Light>(root));
        Assert.Equal(new Component[] { filter }, GameObjectUtils.GetComponentsInChildren(root, typeof(MeshFilter)));

        GameObjectUtils.DestroyAllChildren(root);
        // Destruction is deferred, so the child stays until the end of the frame.
        Assert.Equal(1, root.transform.GetChildCount());
        Engine.Frame();
        Assert.Equal(0, root.transform.GetChildCount());
    }

    [Fact]
    public void ComparersSortByNameAndByXThenHighZFirst()
    {
        GameObject[] byName = { new GameObject("b"), new GameObject("a") };
        Array.Sort(byName, new GameObjectUtils.CompareByName());
        Assert.Equal("a", byName[0].name);

        UnityEngine.Object[] byPosition = { At(1.0f, 0.0f), At(0.0f, 1.0f), At(0.0f, 5.0f), At(0.0f, 1.0f) };
        Array.Sort(byPosition, new GameObjectUtils.CompareByPosition());
        // Inputs as (x, z) are (1, 0), (0, 1), (0, 5), (0, 1): x ascending puts the three at x = 0
        // first, ordered by z descending as 5, 1, 1, and then (1, 0).
        Assert.Equal(new[] { 5.0f, 1.0f, 1.0f, 0.0f }, Array.ConvertAll(byPosition, o => ((Light)o).transform.position.z));
    }

    /// <summary>
    /// A Light serves as a positioned object; the cast in the comparer test relies on it.
    /// </summary>
    private static Light At(float _x, float _z)
    {
        Light light = Create<Light>();
        light.transform.position = new Vector3(_x, 0.0f, _z);
        return light;
    }

    [Fact]
    public void IndexedInstancesAreListedSortedWithTheirIndex()
    {
        TrackObstacle low = Create<TrackObstacle>();
        TrackObstacle high = Create<TrackObstacle>();
        high.transform.position = new Vector3(0.0f, 0.0f, 2.0f);
        new GameObject("b").AddComponent<Checkpoint>();
        Checkpoint a = new GameObject("a").AddComponent<Checkpoint>();
        Engine.Frame();

        // Equal x and higher z first, as the comparer orders them, and Index follows the list
        // position.
        Assert.Equal(new[] { high, low }, TrackObstacle.All);
        Assert.Equal((0, 1), (high.Index, low.Index));
        // Created as "b" then "a", listed as "a", "b".
        Assert.Equal(new[] { "a", "b" }, Array.ConvertAll(Checkpoint.All, c => c.name));

        UnityEngine.Object.Destroy(a.gameObject);
        Engine.Frame();
        // After the destroy the list is rebuilt, and the remaining checkpoint's index becomes 0.
        Assert.Equal(0, Assert.Single(Checkpoint.All).Index);
    }

    [Fact]
    public void LightShaftsBuildTheirMeshFromTheLightAndBatchOnce()
    {
        GameObject sun = new GameObject("Sun");
        sun.tag = "MainLight";
        // A sun tagged MainLight, turned 90 degrees about y, with colour (1, 0.5, 0) and intensity
        // 2, for the shafts to build from.
        sun.transform.rotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
        Light light = sun.AddComponent<Light>();
        light.color = new Color(1.0f, 0.5f, 0.0f, 1.0f);
        light.intensity = 2.0f;
        LightShaft[] shafts = { Create<LightShaft>(), Create<LightShaft>() };
        Engine.Frame();

        Mesh mesh = shafts[1].GetComponent<MeshFilter>().mesh;
        // 96 triangles means a triangles array of 288 indices.
        Assert.Equal((63, 96), (mesh.vertices.Length, mesh.triangles.Length / 3));
        // RGB is scaled by the intensity, 1 * 2 = 2 and 0.5 * 2 = 1, while alpha stays 1.
        Assert.Equal(new Color(2.0f, 1.0f, 0.0f, 1.0f), mesh.colors[22]);
        Assert.Equal((30.0f, 3.5f), ((float)Math.Round(mesh.vertices[62].x, 3), (float)Math.Round(mesh.vertices[62].z, 3)));
        GameObject[] batched = Assert.Single(StaticBatchingUtility.s_batches).Value;
        // Both shafts end up in one batch, combined once and in creation order.
        Assert.Equal(new[] { shafts[0].gameObject, shafts[1].gameObject }, batched);
    }

    [Fact]
    public void NoLightShaftsWhenTheyAreOff()
    {
        PlatformSettings.EnableLightShafts = false;
        LightShaft shaft = Create<LightShaft>();
        Engine.Frame();

        // With shafts off, no mesh filter is added and nothing is batched.
        Assert.Null(shaft.GetComponent<MeshFilter>());
        Assert.Empty(StaticBatchingUtility.s_batches);
    }

    [Fact]
    public void LocalisedTextIsLookedUpFormattedOrShownAsTheDebugName()
    {
        LocString text = new LocString();
        text.ID = "ID_QuitGame_Title";
        Assert.Equal("Quit Game", text.Text);
        text.ID = "ID_Dbg_Speed";
        // An ID with the debug prefix is shown as "#" followed by the rest of its name.
        Assert.Equal("#Speed", text.Text);

        LocString lap = new LocString();
        // One argument slot is set on the private field so that the indexer below can take an
        // argument.
        typeof(LocString).GetField("m_numArgs", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(lap, 1);
        lap.ID = "Lap {0}";
        lap[0] = 3;
        // The ID text is used as the format, with the argument 3 in place of {0}.
        Assert.Equal("Lap 3", lap.Text);
    }
}
