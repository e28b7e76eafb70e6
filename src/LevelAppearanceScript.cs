/*
 * Sets the scene's lighting and rain from the level number: Start finds three camera lights and
 * the rain particle system, then calls SetLevelAppearance with LevelManager.currentLevel. Rain is
 * derived only for levels divisible by 5 and daytime only for levels divisible by 4, and any rain
 * overrides the daytime lighting.
 */
using UnityEngine;

public class LevelAppearanceScript : MonoBehaviour {

	[Range(1,8)]
	public int daytimeValue = 4;

	[Range(0, 10)]
	public int rainingValue;
	
	private Light directionalLight;
	private Light pointLight;
	private Light pointLightRed;

	//Regen
	private ParticleSystem raining;
	private ParticleSystem.EmissionModule emission;
	private ParticleSystem.MinMaxCurve emissionRate;
	
	// Use this for initialization
	void Start ()
	{
		Transform mainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		directionalLight = mainCamera.FindChild("Directional light").gameObject.GetComponent<Light>();
		
		pointLight = mainCamera.FindChild("Point Light 1").gameObject.GetComponent<Light>();
		pointLightRed = mainCamera.FindChild("Point Light 2").gameObject.GetComponent<Light>();

		raining = transform.FindChild("RainParticleSystem").gameObject.GetComponent<ParticleSystem>();
		emission = raining.emission;
		emissionRate = emission.rate;

		SetLevelAppearance(LevelManager.currentLevel);
	}

	public void SetLevelAppearance(int value)
	{
		rainingValue =0;

		daytimeValue = 4;
		// Level 0 keeps the defaults: no rain and daytime 4.
		if (value != 0)
		{
		    float levelFactor;
		    if (value%3==0)
		    {
                levelFactor = (float)(value%5) / value + value / (value + 1.0f / value);
            }
		    else
		    {
                levelFactor = (float)(value % 5) / value - value / (value + 1.0f / value) + 1.9F;
            }
		    

		    if (value%5==0)
		    {
		        // Level 5 example: 5 % 3 is not 0, so levelFactor = 0 - 5 / 5.2 + 1.9 ≈ 0.938, and
		        // 938 % 11 gives rainingValue 3.
		        rainingValue = ((int)(levelFactor * 1000)) % 11;
		    }

		    if (value%4==0)
		    {
		        // Level 4 example: levelFactor = 1 - 4 / 4.25 + 1.9 ≈ 1.959, and 2938 % 8 = 2, so
		        // daytimeValue is 3.
		        daytimeValue = (((int)(levelFactor*1500))%8) + 1;
		    }
			
		}

		if (rainingValue >= 1)
		{
		    raining.gameObject.SetActive(true);
			emissionRate.constantMax = rainingValue*80;
		    emission.rate = emissionRate;

		    // rainingValue is an int, so these divisions truncate: with 3, the directional light
		    // keeps 2.2, the point light gets 7 and the red light 3.02, at emission rate 240.
		    directionalLight.intensity = 2.2f - (rainingValue)/5;

		    //Je mehr es regnet, desto dunkler/dumpfer ist die Umgebung
		    pointLight.intensity = 8 - rainingValue/2;
		    pointLightRed.intensity = 4.02f - rainingValue/2;

			pointLightRed.range = 106;
		}
		else
		{
			raining.gameObject.SetActive(false);

		    if (daytimeValue < 4 && daytimeValue != 0)
		    {
		        // Integer division again: daytime 3 gives 2.2 - 0 - 1 = 1.2 for the directional
		        // light, point light 3, and red light 6 with range 186.
		        directionalLight.intensity = 2.2f - 1/daytimeValue - 1;

		        pointLight.intensity = daytimeValue;

		        pointLightRed.intensity = 8 - daytimeValue + 1;
		        pointLightRed.range = 180 + daytimeValue*2;

			}
		    else if (daytimeValue == 4)
		    {
		        directionalLight.intensity = 2.2f;
		        pointLight.intensity = 8f;
		        pointLightRed.intensity = 4.02f;

				pointLightRed.range = 106;
			}
		    else
		    {
		        directionalLight.intensity = (2.2f) + daytimeValue/10;
		        pointLight.intensity = daytimeValue;
		        pointLightRed.intensity = 4 + daytimeValue / 2;
		        pointLightRed.range = 180 + daytimeValue * 3;
            }
		}
	}
}
