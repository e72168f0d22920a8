// The host's part of Unity: Application's paths, the APK made at start, and the scene, built in code.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;

/// <summary>
/// Setup must run before BuildScene, as Program does: BuildScene reads item bundles from
/// LoadManager.Path, and Setup is what fills Application's paths and builds the APK.
/// </summary>
public static class Host
{
    /// <summary>The repository's data/ folder, found above the program.</summary>
    public static string DataFolder
    {
        get
        {
            // The walk starts at the program's own folder and climbs one parent at a time until a
            // folder holding data/StreamingAssets appears. If no ancestor holds it, the walk runs
            // past the root and ends in an exception rather than a result.
            string root = System.AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "data", "StreamingAssets"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            return Path.Combine(root, "data");
        }
    }

    /// <summary>Points Application at a data folder (StreamingAssets, PersistentData, Resources) and makes the APK.</summary>
    public static void Setup(string dataFolder, RuntimePlatform platform)
    {
        // These four assignments are what the rest of the game reads for its platform and folders.
        Application.platform = platform;
        Application.streamingAssetsPath = Path.Combine(dataFolder, "StreamingAssets");
        Application.persistentDataPath = Path.Combine(dataFolder, "PersistentData");
        Engine.resourcesFolder = Path.Combine(dataFolder, "Resources");
        // The APK that jar:file:// paths read: StreamingAssets with its entries under assets/.
        Application.dataPath = Path.Combine(Path.GetTempPath(), "game-" + System.Environment.ProcessId + ".apk");
        // ZipArchiveMode.Create will not open a file that already exists, so a leftover file is
        // removed first; File.Delete does nothing when there is none.
        File.Delete(Application.dataPath);
        using (ZipArchive apk = ZipFile.Open(Application.dataPath, ZipArchiveMode.Create))
        {
            foreach (string file in Directory.GetFiles(Application.streamingAssetsPath, "*", SearchOption.AllDirectories))
            {
                // Zip entry names take forward slashes, so a Windows relative path such as
                // sub\a.json becomes assets/sub/a.json.
                string entry = "assets/" + Path.GetRelativePath(Application.streamingAssetsPath, file).Replace('\\', '/');
                apk.CreateEntryFromFile(file, entry);
            }
        }
    }

    /// <summary>
    /// With no parent the object stays at the scene's root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Builds a chain of three bones, Hips, Spine and Head, each the child of the one before, with
    /// Hips under the given parent, and returns them in that order.
    /// </summary>
    static Transform[] Bones(Transform parent)
    {
        var bones = new List<Transform>();
        foreach (string name in new[] { "Hips", "Spine", "Head" })
        {
            bones.Add(Make(name, bones.Count == 0 ? parent : bones[bones.Count - 1]).transform);
        }
        return bones.ToArray();
    }

    /// <summary>Builds the scene; names are what GameObject.Find and the Player's send take.</summary>
    public static void BuildScene()
    {
        // The camera sits ten units in front of the scene's origin.
        Make("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);

        UITexture userImage = Make("UserImage").AddComponent<UITexture>();
        userImage.mainTexture = new Texture2D(2, 2, TextureFormat.RGB24, false) { name = "userImage" };
        Transform currentFace = Make("CurrentFace").transform;
        Transform faceParent = Make("FaceParent").transform;
        // FaceSwap and SimpleFaceData get the same CurrentFace and FaceParent transforms but
        // separate, empty face lists.
        FaceplusplusTest faceSwap = Make("FaceSwap").AddComponent<FaceplusplusTest>();
        faceSwap.userImage = userImage;
        faceSwap.currentFace = currentFace;
        faceSwap.faceParent = faceParent;
        faceSwap.faceList = new List<GameObject>();
        SimpleFaceData simpleFaceData = Make("SimpleFaceData").AddComponent<SimpleFaceData>();
        simpleFaceData.currentFace = currentFace;
        simpleFaceData.faceParent = faceParent;
        simpleFaceData.faceList = new List<GameObject>();

        GameObject loadManager = Make("LoadManager");
        // LoadManager plays its sounds through an AudioSource on its own object.
        loadManager.AddComponent<LoadManager>().audios = loadManager.AddComponent<AudioSource>();

        GameObject body = Make("Body");
        body.AddComponent<BodyDress>();
        body.AddComponent<BodyManager>();
        SkinnedMeshRenderer bodySkin = body.AddComponent<SkinnedMeshRenderer>();
        bodySkin.bones = Bones(body.transform);
        // Hips, the first bone, is the body's root bone.
        bodySkin.rootBone = bodySkin.bones[0];
        GameObject cloth = Make("Cloth", body.transform);
        // The cloth gets its own bone chain under Cloth instead of sharing the body's.
        cloth.AddComponent<SkinnedMeshRenderer>().bones = Bones(cloth.transform);
        ObjRot objRot = body.AddComponent<ObjRot>();
        objRot.bodySkin = bodySkin;
        objRot.targetMesh = cloth;
        GameObject face = Make("Face", body.transform);
        face.AddComponent<SkinnedMeshRenderer>();
        face.AddComponent<HandleFace>();

        // The items' models are prefabs: loaded from bundles, not in the scene.
        InvDatabase database = Make("ItemDatabase").AddComponent<InvDatabase>();
        var items = new[] { ("Sword", InvBaseItem.Slot.Weapon), ("Axe", InvBaseItem.Slot.Weapon), ("Shield", InvBaseItem.Slot.Shield), ("Boots", InvBaseItem.Slot.Boots) };
        for (int i = 0; i < items.Length; i++)
        {
            // The bundle's file name is the item's name in lower case: Sword is read from
            // LoadManager.Path + "sword.assetbundle".
            var model = new WWW(LoadManager.Path + items[i].Item1.ToLower() + ".assetbundle").assetBundle.mainAsset as GameObject;
            // IDs run from 1 in array order: Sword 1, Axe 2, Shield 3, Boots 4.
            database.items.Add(new InvBaseItem { id = i + 1, name = items[i].Item1, slot = items[i].Item2, attachment = model });
        }

        GameObject equipment = Make("Equipment");
        InvEquipment inventory = equipment.AddComponent<InvEquipment>();
        // IDs 1 and 3 are the Sword and the Shield.
        equipment.AddComponent<EquipItems>().itemIDs = new[] { 1, 3 };
        // Hand and Arm are made children of Equipment so that InvEquipment.Replace, which searches
        // its own children, finds them.
        Make("Hand", equipment.transform).AddComponent<InvAttachmentPoint>().slot = InvBaseItem.Slot.Weapon;
        Make("Arm", equipment.transform).AddComponent<InvAttachmentPoint>().slot = InvBaseItem.Slot.Shield;
        Make("EquipButton").AddComponent<EquipRandomItem>().equipment = inventory;
        UIEquipmentSlot weaponSlot = Make("WeaponSlot").AddComponent<UIEquipmentSlot>();
        weaponSlot.equipment = inventory;
        weaponSlot.slot = InvBaseItem.Slot.Weapon;
        UIItemStorage storage = Make("Storage").AddComponent<UIItemStorage>();
        // Storage slot 0 holds a game item with id 2 whose base item, database.items[1], is the
        // Axe.
        storage.Replace(0, new InvGameItem(2, database.items[1]));
        Make("StorageSlot").AddComponent<UIStorageSlot>().storage = storage;

        GameObject viewport = Make("Viewport");
        viewport.AddComponent<Camera>();
        UIViewport uiViewport = viewport.AddComponent<UIViewport>();
        // The corners are placed at (-2, 2) and (2, -2), four units apart on each axis.
        uiViewport.topLeft = Make("TopLeft").transform;
        uiViewport.topLeft.position = new Vector3(-2, 2, 0);
        uiViewport.bottomRight = Make("BottomRight").transform;
        uiViewport.bottomRight.position = new Vector3(2, -2, 0);

        Make("Test").AddComponent<Test>();
    }
}
