/*
 * Cycles the attached light between red and white, at a rate set by multiplier.
 */
using UnityEngine;

public class GE_PulsingLight : MonoBehaviour
{
	Light	light;
	public	float	multiplier = 1.0f;

	void	Awake()
	{
		light = GetComponent<Light>();
	}

	void	Update()
	{
		float	t = Mathf.PingPong(Time.time * multiplier, 1f);

		light.color = new Color(1f, t, t, 1f);
	}
}
