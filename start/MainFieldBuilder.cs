// The host's part: the field of scene 2 (cats, capsules and the pools that show coins, diamonds and
// merge clouds there) and the prefabs they instantiate, kept under the inactive "Prefabs" holder.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

internal static partial class MainSceneBuilder
{
    /// <summary>
    /// Cats, capsules and field pools sit at the field's origin, so their local positions are
    /// the life zone's coordinates and the world positions the camera sees.
    /// </summary>
    private static void BuildField(Transform field, Transform ufo, Transform prefabs, MainSceneRefs refs)
    {
        // The zone spans 4.6 by 5.0 world units, from y -2.8 to 2.2. With the camera's size 5 on a
        // 1080x1920 screen, the visible area is about ±2.81 by ±5, so the whole zone fits inside
        // the view.
        field.GetComponent<CatsLifeZone>().Set("minCorner", new Vector2(-2.3f, -2.8f)).Set("maxCorner", new Vector2(2.3f, 2.2f))
            .Set("safeBorder", 0.5f);
        // CatController and CapsuleController are stored in refs here. BuildField runs first in
        // Build, so every later builder that reads them finds them filled.
        refs.CatController = Kit.Add<CatController>("Cats", field).Set("catPrefab", CatPrefab(prefabs));
        refs.CapsuleController = Kit.Add<CapsuleController>("Capsules", field).Set("capsulePrefab", CapsulePrefab(prefabs));
        // The coin prefab is a bare object, while the diamond prefab is built with its own
        // skeleton and children by DiamondPrefab.
        var money = Kit.Add<MoneyObjectsPool>("MoneyPool", field).Set("coinPrefab", World("Coin", prefabs, 0, 0))
            .Set("diamondPrefab", DiamondPrefab(prefabs));
        // The cloud template is made under the prefab holder and gets a one-animation skeleton
        // named "expl".
        var cloud = World("MergeCloud", prefabs, 0, 0, typeof(MergeCloudObjectScript));
        cloud.GetComponent<MergeCloudObjectScript>().Set("skeletonAnimationOfDiamond", Skeleton("MergeCloudSkeleton", cloud.transform, "expl"));
        var clouds = Kit.Add<MergeCloudObjectsPool>("MergeCloudPool", field).Set("mergeCloudPrefab", cloud);
        // These two pools are set on MainGameController here rather than in BuildPools, because
        // only this method holds them.
        refs.MainGameController.Set("moneyObjectsPool", money).Set("mergeCloudObjectPool", clouds);

        // The magnet controller lives on the Ufo object itself, which is also its magnetParent. It
        // gets the CatController component as catsTransform, and a hole skeleton with the three
        // animations "in", "main" and "out".
        ufo.gameObject.AddComponent<PeriodicMagnetController>().Set("catsTransform", refs.CatController)
            .Set("bubbleCatPrefab", World("BubbleCat", prefabs, 0, 0, typeof(BubbleCat), typeof(SpriteRenderer)))
            .Set("magnetParent", ufo).Set("skeletonAnimationHole", Skeleton("MagnetHole", ufo, "in", "main", "out"))
            .Set("magnetSound", "magnet");
    }

    private static Cat CatPrefab(Transform prefabs)
    {
        // A single object carries Cat, its rendering logic, its drag logic and its collider. The
        // offsets below are local to the cat: shadow at y -0.4, hat at y 0.45 and level text at y
        // -0.6.
        var cat = World("Cat", prefabs, 0, 0, typeof(Cat), typeof(CatsRenderingLogic), typeof(CatTapDragLogic), typeof(CircleCollider2D));
        cat.GetComponent<CatsRenderingLogic>().Set("lightObject", World("CatLight", cat.transform, 0, 0, typeof(SpriteRenderer)))
            .Set("shadowObject", World("CatShadow", cat.transform, 0, -0.4f, typeof(SpriteRenderer)))
            .Set("catSpriteRenderer", World("CatSprite", cat.transform, 0, 0, typeof(SpriteRenderer)))
            .Set("hatSpriteRenderer", World("CatHat", cat.transform, 0, 0.45f, typeof(SpriteRenderer)))
            .Set("levelText", World("CatLevel", cat.transform, 0, -0.6f, typeof(RectTransform), typeof(Text)));
        // The cat GameObject itself is passed for the rendering, drag and collider fields, because
        // all three components sit on it.
        return cat.GetComponent<Cat>().Set("catsRenderingLogic", cat).Set("catTapDragLogic", cat).Set("collider", cat)
            .Set("catClickSound", "cat_click").Set("catAfterMergeSound", "cat_merge");
    }

    private static Capsule CapsulePrefab(Transform prefabs)
    {
        var capsule = World("Capsule", prefabs, 0, 0, typeof(Capsule), typeof(CapsuleRenderingLogic), typeof(BoxCollider2D));
        // The skeleton child has both a MeshRenderer and a SkeletonAnimation, so that one object
        // fills both the renderer field and the animation field below.
        var skeleton = Skeleton("CapsuleSkeleton", capsule.transform, "idle", "landing");
        capsule.GetComponent<CapsuleRenderingLogic>().Set("capsuleMeshRenderer", skeleton);
        return capsule.GetComponent<Capsule>().Set("skeletonAnimationOfCapsule", skeleton).Set("capsuleRenderingLogic", capsule)
            .Set("collider", capsule).Set("openCapsuleSound", "capsule_open");
    }

    private static DiamondObjectScript DiamondPrefab(Transform prefabs)
    {
        // The bone marker is a child of the skeleton, 0.5 units up. The shine is a child of the
        // info object, so hiding the info object hides the shine with it.
        var diamond = World("Diamond", prefabs, 0, 0, typeof(DiamondObjectScript));
        var skeleton = Skeleton("DiamondSkeleton", diamond.transform, "coin_jump");
        var info = World("DiamondInfo", diamond.transform, 0, 0, typeof(SpriteGroup));
        return diamond.GetComponent<DiamondObjectScript>().Set("skeletonAnimationOfDiamond", skeleton)
            .Set("diamondBoneTransform", World("DiamondBone", skeleton, 0, 0.5f)).Set("diamondInfoGameObject", info)
            .Set("shineTransform", World("DiamondShine", info.transform, 0, 0, typeof(SpriteRenderer))).Set("diamondSound", "diamond");
    }

    /// <summary>A Spine skeleton (with its MeshRenderer) that has the named animations, 1 s each.</summary>
    private static SkeletonAnimation Skeleton(string name, Transform parent, params string[] animations)
    {
        // The skeleton object gets a MeshRenderer before the SkeletonAnimation, in the order the
        // params list gives them.
        var skeleton = World(name, parent, 0, 0, typeof(MeshRenderer), typeof(SkeletonAnimation)).GetComponent<SkeletonAnimation>();
        // The data asset is created in memory. Each animation name then adds one animation to the
        // asset's skeleton data, each lasting 1 second; with no names, no animation is added.
        skeleton.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        foreach (var animation in animations)
        {
            skeleton.skeletonDataAsset.GetSkeletonData(true).animations.Add(new Spine.Animation(animation, 1f));
        }
        return skeleton;
    }
}
