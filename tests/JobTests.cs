/*
 * Checks the game's scripts one job at a time by feeding script lines to a fresh Scene and reading
 * components directly. Seconds become steps at 0.02 s a step, so 50 steps are one second. The
 * helpers go through Scene.Find, so they also see inactive objects. Assert.Equal with a third
 * argument compares after rounding to that many decimals.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's world, clock and keys are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A test a job of JOBS.md, with the rules it rests on, through the example's scene and script lines.
public class JobTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own Scene, whose
    /// constructor clears the shared world.
    /// </summary>
    readonly Scene scene = new Scene();

    void Run(params string[] lines) { foreach (var line in lines) scene.Run(line); }
    T Get<T>(string name) where T : Component => scene.Find(name).GetComponent<T>();
    bool Active(string name) => scene.Find(name).active;
    MotorcyclePhysicsWC Bike => Get<MotorcyclePhysicsWC>("Bike");
    WheelCollider Front => Get<WheelCollider>("FrontWheel");
    WheelCollider Back => Get<WheelCollider>("BackWheel");
    /// <summary>
    /// One step with E down, then 120 steps (2.4 s), longer than the 2.13 s start clip.
    /// </summary>
    void StartEngine() => Run("1 E", "120");

    [Fact]
    public void EngineStartsAfterTheStartClipAndStopsWindingDown()
    {
        var audio = Get<AudioSource>("Bike");
        Run("1 E", "1");
        Assert.Equal("start", audio.clip.name);
        Assert.True(audio.isPlaying);
        Assert.Equal(1, audio.pitch);
        // Counting from the E step, 101 steps are 2.02 s, short of the start clip, and 111 are
        // 2.22 s, past it.
        Run("100");
        Assert.False(Bike.canDrive);
        Run("10");
        Assert.True(Bike.canDrive);
        Assert.Equal("motor", audio.clip.name);
        // E has been up for many steps, so this second press counts as down and turns the engine
        // off.
        Run("20 W", "1 E");
        Assert.False(Bike.canDrive);
        Assert.Equal(300, Front.brakeTorque);
        Assert.Equal(300, Back.brakeTorque);
        Assert.True(audio.isPlaying);
        Run("30");
        Assert.False(audio.isPlaying);
        Assert.Equal(0, Back.motorTorque);
        Assert.InRange(audio.pitch, 0.98f, 1.001f);
    }

    [Fact]
    public void GearboxReadsNeutralForwardAndBackward()
    {
        var gearbox = Get<Text>("Gearbox");
        Run("1");
        Assert.Equal("N", gearbox.text);
        StartEngine();
        Assert.Equal("F", gearbox.text);
        Run("1 LeftControl");
        Assert.Equal("B", gearbox.text);
        Run("1 LeftShift");
        Assert.Equal("F", gearbox.text);
    }

    [Fact]
    public void ThrottleDrivesTheBackWheelUpToItsLimitsAndBrakeHoldsTheFront()
    {
        var audio = Get<AudioSource>("Bike");
        StartEngine();
        // 600 is twice the bike's brakeTorque of 300.
        Run("2 S");
        Assert.Equal(600, Front.brakeTorque);
        Run("10 W");
        Assert.Equal(0, Front.brakeTorque);
        Assert.Equal(-200, Back.motorTorque);
        Assert.Equal(1.2, audio.pitch, 3);
        Run("5");
        Assert.Equal(-184, Back.motorTorque, 3);
        Assert.Equal(1.1, audio.pitch, 3);
        Run("150 W");
        // -2500 is the full maxMotorTorque.
        Assert.Equal(-2500, Back.motorTorque);
        Assert.InRange(audio.pitch, 3f, 3.021f);
        Run("1 S");
        Assert.Equal(0, Back.motorTorque);
        Run("1 LeftControl", "10 W");
        Assert.Equal(50, Back.motorTorque);
        Run("200 W");
        // In reverse the torque turns positive and tops out at 1000, which is 0.4 of the 2500.
        Assert.Equal(1000, Back.motorTorque);
    }

    [Fact]
    public void SteeringTurnsWithinMaxAngleAndHoldsWhileBraking()
    {
        var handlebar = scene.Find("Handlebar").transform;
        StartEngine();
        Run("10 A");
        // Ten steps of A give -4 degrees. The handlebar's roll of -2 reads as 358 because
        // eulerAngles maps into 0 to 360.
        Assert.Equal(-4, Front.steerAngle, 3);
        Assert.Equal(358, handlebar.rotation.eulerAngles.z, 2);
        Run("1");
        Assert.Equal(0, Front.steerAngle);
        scene.Find("Wagon").SetActive(true);
        var before = handlebar.rotation.eulerAngles.z;
        Run("10 A");
        // With the Wagon shown, ten steps of A turn the handlebar by only 0.4 degrees in all.
        Assert.Equal(before - 0.4, handlebar.rotation.eulerAngles.z, 2);
        Run("1", "100 D");
        Assert.InRange(Front.steerAngle, 29.9f, 30.4f);
        // The keyless step before each E press makes each press a fresh down; E held on two steps
        // in a row would count once.
        Run("1", "1 E", "1", "1 E", "120", "10 A");
        Assert.Equal(300, Back.brakeTorque);
        Assert.Equal(0, Front.steerAngle);
    }

    [Fact]
    public void FuelIsUsedUnderHeavyThrottleAndAnEmptyTankStopsTheEngine()
    {
        StartEngine();
        Run("160 W");
        // 99 steps are 1.98 s at 1/25 L a second, so oil is 9.9208 while the text still reads 10L.
        Assert.Equal(10 - 99 * 0.02 / 25, Bike.oil, 3);
        Assert.Equal("Fuel: 10L", Get<Text>("FuelText").text);
        Run("set Bike MotorcyclePhysicsWC oil 0", "5 W");
        Assert.False(Bike.canDrive);
        Assert.False(Get<AudioSource>("Bike").isPlaying);
        Assert.Equal(0, Back.motorTorque);
        Assert.Equal("Fuel: 0L", Get<Text>("FuelText").text);
    }

    [Fact]
    public void RiderViewShowsWhileDrivingAndTheBikeIsKeptUpright()
    {
        var views = new[] { "GearUI", "FuelText", "BikeCamera", "Rider" };
        var bike = scene.Find("Bike").transform;
        var rigid = Get<Rigidbody>("Bike");
        // The bike starts turned 90 degrees and rolled 30; the check at 705 expects its up axis
        // back at y = 1.
        bike.rotation = Quaternion.Euler(0, 90, 30);
        StartEngine();
        Assert.All(views, view => Assert.True(Active(view)));
        Assert.NotEqual(Vector3.zero, scene.Find("BikeCamera").transform.position);
        Assert.Equal(1, (bike.rotation * new Vector3(0, 1, 0)).y, 3);
        rigid.velocity = new Vector3(1, 0, 1);
        Run("set Bike MotorcyclePhysicsWC isDriving false", "1");
        Assert.All(views, view => Assert.False(Active(view)));
        Assert.Equal(Vector3.zero, rigid.velocity);
    }

    [Fact]
    public void CrashIntoAListedTagPlaysAHitClipAndStopsTheBike()
    {
        var rigid = Get<Rigidbody>("Bike");
        StartEngine();
        Run("10 W");
        rigid.velocity = new Vector3(0, 0, 5);
        // Fence is Untagged, so no one-shot clip plays and the torque is untouched.
        Run("send Bike OnCollisionEnter Fence");
        Assert.Null(GameObject.Find("One shot audio"));
        Assert.Equal(-200, Back.motorTorque);
        Run("send Bike OnCollisionEnter Wall");
        var shot = GameObject.Find("One shot audio").GetComponent<AudioSource>();
        // The clip plays at the wall's position, not the bike's.
        Assert.Equal(new Vector3(0, 0, 20), shot.transform.position);
        Assert.Equal("crash", shot.clip.name);
        Assert.Equal(0, Back.motorTorque);
        Assert.Equal(Vector3.zero, rigid.velocity);
    }

    [Fact]
    public void GasStationRefuelsTheBike()
    {
        Run("set Bike MotorcyclePhysicsWC oil 5", "send GasStation OnTriggerStay Bike");
        Assert.True(Active("FuelUI"));
        Run("1 P", "send GasStation OnTriggerStay Bike");
        Assert.True(Active("GasTool"));
        Assert.Equal(5, Bike.oil);
        Run("110");
        Assert.Equal(20, Bike.oil);
        Assert.False(Active("GasTool"));
        Assert.NotNull(GameObject.Find("BoughtAudio(Clone)"));
        Run("send GasStation OnTriggerExit");
        Assert.False(Active("FuelUI"));
    }

    [Fact]
    public void GasStationRefusesAFullTankAndAnythingButTheBike()
    {
        // P is held while the Player, not the Bike, is at the station.
        Run("1 P", "send GasStation OnTriggerStay Player");
        Assert.False(Active("FuelUI"));
        Run("set Bike MotorcyclePhysicsWC oil 20", "send GasStation OnTriggerStay Bike");
        Assert.True(Active("FuelUI"));
        Assert.False(Active("GasTool"));
    }

    [Fact]
    public void ScooterRidesSteersAndIdles()
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        Run("1");
        // Restored before asserting, so a failing check doesn't leave later tests writing into
        // this buffer.
        Console.SetOut(console);
        Assert.Contains("Animator Loaded", output.ToString());
        Assert.Contains("Audiosource Loaded", output.ToString());
        var audio = Get<AudioSource>("Scooter");
        var animator = Get<Animator>("ScooterStick");
        var scooter = scene.Find("Scooter").transform;
        Assert.StartsWith("idle", audio.clip.name);
        Run("100 W D");
        Assert.True(animator.GetBool("driving"));
        Assert.False(animator.GetBool("idle"));
        Assert.True(animator.GetBool("steering_right"));
        Assert.InRange(scooter.rotation.eulerAngles.y, 84.1f, 84.2f);
        // Measured from where Make placed the scooter, x = -5.
        Assert.InRange(Vector3.Distance(new Vector3(-5, 0, 0), scooter.position), 10, 20);
        Assert.InRange(audio.pitch, 2.9f, 2.921f);
        Run("1");
        Assert.True(animator.GetBool("idle"));
        Assert.False(animator.GetBool("driving"));
        Assert.False(animator.GetBool("steering_right"));
        Run("100");
        var stopped = scooter.position;
        // Five steps more leave the position exactly equal, so the scooter has come to rest.
        Run("5");
        Assert.Equal(stopped, scooter.position);
        Assert.InRange(audio.pitch, 0.98f, 1.001f);
        Assert.True(audio.isPlaying);
        Run("200 W A");
        Assert.InRange(scooter.rotation.eulerAngles.z, 354.8f, 355);
        Assert.Equal(0, scooter.position.y, 3);
    }

    [Fact]
    public void PlayerWalksWhereItFaces()
    {
        var player = scene.Find("Player").transform;
        // 50 steps are 1 s, and at speed 4 that is 4 units along z.
        Run("50 W");
        Assert.Equal(4, player.position.z, 2);
        // 45 steps reach 90 degrees, which is 2 degrees a step: sensitivity 2 times mouse 1.
        Run("45 mouse=1", "50 W");
        Assert.Equal(90, player.rotation.eulerAngles.y, 2);
        Assert.Equal(4, player.position.x, 2);
        // Facing +x, D moves along -z, taking z from 4 back to 0.
        Run("50 D");
        Assert.Equal(0, player.position.z, 2);
        Assert.Equal(0, player.position.y);
    }

    [Fact]
    public void CigaretteIsLitFor7Seconds()
    {
        Run("1 R");
        Assert.True(Active("Cigarette"));
        // 350 steps are exactly 7 s; the check after 360 steps leaves a margin.
        Run("350");
        Assert.True(Active("Cigarette"));
        Run("10");
        Assert.False(Active("Cigarette"));
    }

    [Fact]
    public void TrafficLightFlipsEveryWaitTime()
    {
        Run("1");
        Assert.True(Active("RedLight"));
        Assert.False(Active("GreenLight"));
        // A waitTime of 3 s is 150 steps, so by step 156 the light has flipped once and by 306
        // twice.
        Run("155");
        Assert.True(Active("GreenLight"));
        Assert.False(Active("RedLight"));
        Run("150");
        Assert.True(Active("RedLight"));
    }

    [Fact]
    public void PortalSwitchesSceneAndMovesThePlayerOnly()
    {
        // The Bike isn't the portal's tag, so nothing switches and it stays at z = 5.
        Run("send Portal OnTriggerEnter Bike");
        Assert.True(Active("City"));
        Assert.Equal(new Vector3(0, 0, 5), scene.Find("Bike").transform.position);
        Run("send Portal OnTriggerEnter Player");
        Assert.False(Active("City"));
        Assert.True(Active("Countryside"));
        Assert.Equal(new Vector3(100, 0, 100), scene.Find("Player").transform.position);
    }

    [Fact]
    public void ItemUnderTheMouseIsOutlinedNearThePlayerOnly()
    {
        // The first step runs Start before any mouse message. Crate is 2 units from the Player and
        // Barrel 10.
        Run("1", "send Crate OnMouseEnter", "send Barrel OnMouseEnter");
        Assert.Equal("Toon/Lit Outline", Get<Renderer>("Crate").material.shader.name);
        Assert.Equal("Toon/Lit", Get<Renderer>("Barrel").material.shader.name);
        Run("send Crate OnMouseExit");
        Assert.Equal("Toon/Lit", Get<Renderer>("Crate").material.shader.name);
    }
}
