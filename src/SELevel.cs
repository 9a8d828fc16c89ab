/*
 * Holds one level's tuning data as a serializable object. For each enemy category it stores which
 * models may appear, chosen as enum flag bits in the inspector, along with scales, speeds, fire
 * rates, spawn timing and limits, and boss and power options. Setup turns these values into hidden
 * public arrays: scale, speed and fire-rate tables with seven slots each, the list of allowed
 * model indices for each category, the categories that have at least one allowed model, and the
 * indices of enabled powers. Those arrays hold stale or empty data until Setup runs, so it must be
 * called again whenever a source field changes.
 */
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SELevel
{

    /// <summary>
    /// Each flag's bit position is the model index that Setup writes out, so Asteroid (bit 0)
    /// becomes 0 and ShipWreckSmall (bit 6) becomes 6. Setup checks only bits 0 to 6 for this enum.
    /// </summary>
    [System.FlagsAttribute]
    public enum StaticsEnum
    {
        Asteroid = 0x001,
        PlanetLarge = 0x002,
        PlanetMedium = 0x004,
        PlanetSmall = 0x008,
        ShipWreckLarge = 0x010,
        ShipWreckMedium = 0x020,
        ShipWreckSmall = 0x040,
    }

    /// <summary>
    /// Setup fills this with the category numbers 0 to 5 (static, rotating, moving, shooting,
    /// aimming, laser) that have at least one allowed model. Boss category 6 is never included.
    /// </summary>
    [HideInInspector]
    public int[] allowedModels;

#region Static
    /// <summary>
    /// Edited in the inspector as flags. Setup converts it into the hidden allowedStaticModels
    /// array.
    /// </summary>
    [SerializeField,EnumFlags]
    private StaticsEnum AllowedStaticModels;
    [HideInInspector]
    public int[] allowedStaticModels;
#endregion

#region Rotating
    /// <summary>
    /// Uses the same bit-to-index rule as StaticsEnum. Setup checks nine bits here, as it does for
    /// MovingEnum.
    /// </summary>
    [System.FlagsAttribute]
    public enum RotatingEnum
    {
        DebrisLarge = 0x001,
        DebrisMedium = 0x002,
        DebrisSmall = 0x004,
        SatelliteLarge = 0x008,
        SatelliteMedium = 0x010,
        SatelliteSmall = 0x020,
        PlanetLarge = 0x040,
        PlanetMedium = 0x080,
        PlanetSmall = 0x100,
    }

    [EnumFlags,SerializeField]
    private RotatingEnum AllowedRotatingModels;
    [HideInInspector]
    public int[] allowedRotatingModels;
#endregion

#region Moving
    [System.FlagsAttribute]
    public enum MovingEnum
    {
        ShipLarge = 0x001,
        ShipMedium = 0x002,
        ShipSmall = 0x004,
        UFOLarge = 0x008,
        UFOMedium = 0x010,
        UFOSmall = 0x020,
        PlanetLarge = 0x040,
        PlanetMedium = 0x080,
        PlanetSmall = 0x100,
    }
    [SerializeField,EnumFlags]
    private MovingEnum AllowedMovingModels;
    [HideInInspector]
    public int[] allowedMovingModels;
#endregion

#region Shooting
    [System.FlagsAttribute]
    public enum ShootingEnum
    {
        SquidLarge = 0x001,
        FlyLarge = 0x002,
        FlyMedium = 0x004,
        FlySmall = 0x008,
        BlobLarge = 0x010,
        BlobMedium = 0x020,
        BlobSmall = 0x040,
    }
    [SerializeField,EnumFlags]
    private ShootingEnum AllowedShootingModels;

    [HideInInspector]
    public int[] allowedShootingModels;
#endregion

#region Aimming
    [System.FlagsAttribute]
    public enum AimmingEnum
    {
        SquidLarge = 0x001,
        JetPackLarge = 0x002,
        JetPackMedium = 0x004,
        JetPackSmall = 0x008,
        RabbitLarge = 0x010,
    }
    [SerializeField,EnumFlags]
    private AimmingEnum AllowedAimmingModels;
    [HideInInspector]
    public int[] allowedAimmingModels;
#endregion

#region Laser
    [System.FlagsAttribute]
    public enum LaserEnum
    {
        SatelliteLarge = 0x001,
        SatelliteMedium = 0x002,
        SatelliteSmall = 0x004,
        RabbitUFOL = 0x008,
        RabbitUFOR = 0x010,
        UFOLarge = 0x020,
        UFOMedium = 0x040,
        UFOSmall =  0x080,
    }
    [SerializeField,EnumFlags]
    private LaserEnum AllowedLaserModels;
    [HideInInspector]
    public int[] allowedLaserModels;
#endregion

#region Boss

    public bool isBoss;
    /// <summary>
    /// Members from RotatingBoss1 onward take the implicit values 6 to 9, continuing after
    /// ChasingAnimal3 = 5.
    /// </summary>
    public enum BossEnum
    {
        ShootingUFO1=0,
        ShootingUFO2=1,
        ShootingSpider=2,
        ChasingAnimal1=3,
        ChasingAnimal2=4,
        ChasingAnimal3=5,
        RotatingBoss1,
        RotatingBoss2,
        RotatingBoss3,
        RotatingBoss4
    }

    public BossEnum bossId;
#endregion

#region Powers
    [HideInInspector]
    public int[] powersAllowed;
#endregion

    // General Level Properties
    public float timeMins=1.5f;
    [Tooltip("playerSpeed makes every thing faster. scrolling and inturn enemy speeds!\n Default is 1.")]
    public float playerStartingSpeed = 1.0f;
    [Tooltip("playerAcceleration will speedup level over time.")]
    public float playerAccelerationPerMin = 1.0f;
    public float playerMaxSpeed = 2f;
    public float spawnDelaySecs = 5;
    [Range(1,40)]
    public int maxLiveCount =8;
    [Tooltip("Split 100 btw 6 different Model Types")]
    public float[] spawnPercentages = new float[]{20f,20f,15f,15f,15f,15f};
    [Tooltip("Split 100 btw 6 different Model Types")]
    public float[] bossSpawnPercentages = new float[]{30f,30f,30f,10f,0f,0f};

    /// <summary>
    /// Setup fills these three tables: slots 0 to 5 hold the static, rotating, moving, shooting,
    /// aimming and laser values, and slot 6 holds the boss value.
    /// </summary>
    [HideInInspector]
    public float[] scales = new float[7];
    [HideInInspector]
    public float[] speeds = new float[7];
    [HideInInspector]
    public float[] fireRates = new float[7];

    //StaticModels
    [Tooltip("All models take random scale values btw this and a max defined later per type")]
    public float minScaleAllModels = 0.5f;
    [Range(0.5f,10)]
    public float staticModelsScale = 1.0f;
    //RotatingModels
    [Range(0.5f,10)]
    public float rotatingModelsScale = 1.0f;
    public float rotatingModelsSpeed = 1.0f;
    //MovingModels
    [Range(0.5f,10)]
    public float movingModelsScale = 1.0f;
    public float movingModelsSpeed = 1.0f;
    public float movingModelsSideSpeed=1.5f;
    //ShootingModels
    [Range(0.5f,10)]
    public float shootingModelsScale = 1.0f;
    public float shootingModelsSpeed = 0.7f;
    public float shootingModelsFireRate = 2f;  // fires such bullets per second
    //AimmingModels
    [Range(0.5f,10)]
    public float aimmingModelsScale = 1.0f;
    public float aimmingModelsSpeed = 0.7f;
    public float aimmingModelsFireRate = 10f;
    //LaserModels
    [Range(0.5f,10)]
    public float laserModelsScale = 1.0f;
    public float laserModelsSpeed = 0.8f;
    public float laserModelsFireRate = 2.5f;

    //Boss
    [Range(0.5f,10)]
    public float BossScale = 1.0f;
    public float bossSpeed = 0.5f;
    [Range(0,8),Tooltip("Only Used with Rotating Bosses")]
    public int bossMinonsCount = 4; 
    public float bossFireRate =2; // when boss has shooting capability
    public int bossHealth = 1;
    public bool bossStopsWaves = true;

    public float coinsFrequencySecs = 3;
    public float powersFrequencySecs = 30;
    /// <summary>
    /// Setup reads exactly indices 0 to 3 of this array, so it must keep at least four entries.
    /// </summary>
    [Tooltip("Powers That will Show up in Level.\n 0- Coin Magnet, 1- Shoot\n 2- Slow, 3- Shield  ")]
    public bool[] PowersAllowed = new bool[4];

    /// <summary>
    /// Copies the per-category fields into the three tables. It then converts each flag field into
    /// an ascending list of allowed model indices, collects the categories whose list is not empty,
    /// and gathers the indices of enabled powers.
    /// </summary>
    public void Setup()
    {
        /*  
        Allowed Models/Scale/Speed are to be setup.
        */
        scales[0] = staticModelsScale;
        scales[1] = rotatingModelsScale;
        scales[2] = movingModelsScale;
        scales[3] = shootingModelsScale;
        scales[4] = aimmingModelsScale;
        scales[5] = laserModelsScale;
        scales[6] = BossScale;

        // Slot 0 takes playerStartingSpeed, because there is no separate static-model speed field.
        speeds[0]=playerStartingSpeed;
        speeds[1]=rotatingModelsSpeed;
        speeds[2]=movingModelsSpeed;
        speeds[3]=shootingModelsSpeed;
        speeds[4]=aimmingModelsSpeed;
        speeds[5]=laserModelsSpeed;
        speeds[6]=bossSpeed;

        // Slots 0 to 2 get -1, because there are no fire-rate fields for static, rotating or
        // moving models.
        fireRates[0]=-1;
        fireRates[1]=-1;
        fireRates[2]=-1;
        fireRates[3]=shootingModelsFireRate;
        fireRates[4]=aimmingModelsFireRate;
        fireRates[5]=laserModelsFireRate;
        fireRates[6]=bossFireRate;

        // This local list shadows the field of the same name. It is stored through
        // this.allowedModels at the end.
        List<int> allowedModels = new List<int>();
        List<int> disallowed = new List<int>();

        // Starts with every index and removes those whose bit is clear. Walking downward keeps the
        // lower entries at their original positions, so RemoveAt(i) always removes value i.
        // Example: Asteroid|PlanetSmall (0x001|0x008) leaves [0,3].
        int max=7;
        List<int> modelIndex = new List<int>(new int[]{ 0,1,2,3,4,5,6,});
        for(int i=max-1;i>=0;i--)
        {
            // The masked value equals the single bit only when that bit is set in the field.
            if((AllowedStaticModels&(StaticsEnum)(1<<i))!=(StaticsEnum)(1<<i)) 
            {
                modelIndex.RemoveAt(i);
            }
        }
        allowedStaticModels = modelIndex.ToArray();
        // An empty list keeps category 0 out of allowedModels, while allowedStaticModels is still
        // stored as an empty array.
        if(modelIndex.Count==0)  disallowed.Add(0);

        // The same filter repeats for each remaining category, with max equal to that enum's
        // member count. Bits at or above max are never checked.
        max=9;
        modelIndex = new List<int>(new int[]{ 0,1,2,3,4,5,6,7,8});
        for(int i=max-1;i>=0;i--)
        {
            if((AllowedRotatingModels&(RotatingEnum)(1<<i))!=(RotatingEnum)(1<<i)) 
            {
                modelIndex.RemoveAt(i);
            }
        }
        allowedRotatingModels = modelIndex.ToArray();
        if(modelIndex.Count==0)  disallowed.Add(1);

        max=9;
        modelIndex = new List<int>(new int[]{ 0,1,2,3,4,5,6,7,8});
        for(int i=max-1;i>=0;i--)
        {
            if((AllowedMovingModels&(MovingEnum)(1<<i))!=(MovingEnum)(1<<i)) 
            {
                modelIndex.RemoveAt(i);
            }
        }
        allowedMovingModels = modelIndex.ToArray();
        if(modelIndex.Count==0)  disallowed.Add(2);

        max=7;
        modelIndex = new List<int>(new int[]{ 0,1,2,3,4,5,6});
        for(int i=max-1;i>=0;i--)
        {
            if((AllowedShootingModels&(ShootingEnum)(1<<i))!=(ShootingEnum)(1<<i)) 
            {
                modelIndex.RemoveAt(i);
            }
        }
        allowedShootingModels = modelIndex.ToArray();
        if(modelIndex.Count==0)  disallowed.Add(3);

        max=5;
        modelIndex = new List<int>(new int[]{ 0,1,2,3,4});
        for(int i=max-1;i>=0;i--)
        {
            if((AllowedAimmingModels&(AimmingEnum)(1<<i))!=(AimmingEnum)(1<<i)) 
            {
                modelIndex.RemoveAt(i);
            }
        }
        allowedAimmingModels = modelIndex.ToArray();
        if(modelIndex.Count==0)  disallowed.Add(4);

        max=8;
        modelIndex = new List<int>(new int[]{ 0,1,2,3,4,5,6,7});
        for(int i=max-1;i>=0;i--)
        {
            if((AllowedLaserModels&(LaserEnum)(1<<i))!=(LaserEnum)(1<<i)) 
            {
                modelIndex.RemoveAt(i);
            }
        }
        allowedLaserModels = modelIndex.ToArray();
        if(modelIndex.Count==0)  disallowed.Add(5);

        // Only categories 0 to 5 are considered here; boss category 6 is never added. Example: if
        // only the moving and laser lists are empty, the result is [0,1,3,4].
        for(int i=0;i<6;i++)
        {
            if(!disallowed.Contains(i)) allowedModels.Add(i);
        }

        this.allowedModels = allowedModels.ToArray();

        List<int> powersAllowed = new List<int>();
        // Stores the index of each true entry. Example: {true,false,false,true} gives [0,3].
        for(int i=0;i<4;i++)
        {
            if(PowersAllowed[i]) powersAllowed.Add(i);
        }
        this.powersAllowed = powersAllowed.ToArray();
    }
}
