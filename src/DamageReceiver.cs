/*
 * Tracks an object's health, shows it on an optional health bar, and handles death by spawning
 * effects, adding score, and either killing a SimpleEnemy or destroying the object. Awake takes
 * the starting health as the maximum. Start builds the bar and Update refreshes its fill.
 * AdjustHealth is the entry point that can lead to Die.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BranoTia;

public class DamageReceiver : MonoBehaviour
{
	public bool alwaysDisplayHealthbar = true;
	[Range(1, 10)]
	public int distanceHealthMultiplier = 5;
	public Color healthBarColor = Color.green;

	public int scoreValue = 100;

	public bool spinSlotsOnDeath;
	[Space(5)]
	public bool isInvincible;
	public GameObject healthBarPrefab;
	public Vector3 healthBarOffset;
	[Space(3)]
	public int health;
	[Space(3)]
	public List<GameObject> deathspawnPrefabs = new List<GameObject>();

	public int maxHealth { get; protected set; }
	public GameManager gameManager { get; protected set; }
	public PlayerManager playerHandler { get; protected set; }
	public Image healthMeterImage { get; protected set; }
	public GameObject healthBar { get; protected set; }

	private void Awake()
	{
		playerHandler = GetComponent<PlayerManager>();
		// The starting health value becomes the cap used by both clamping and the bar fill.
		maxHealth = health;
	}

	private void Start()
	{
		gameManager = FindObjectOfType<GameManager>();
		InitializeHealthbar();
	}

	private void Update()
	{
		UpdateHealthBar();
	}

	void InitializeHealthbar()
	{
		if (!healthBarPrefab)
			return;

		healthBar = Instantiate(healthBarPrefab, transform);

		if (!healthBar)
			return;

		healthBar.transform.position += healthBarOffset;

		// Expects an ImageAccessor somewhere in the bar prefab's children.
		healthMeterImage = healthBar.GetComponentInChildren<ImageAccessor>().image;
		healthMeterImage.color = healthBarColor;
	}

	void UpdateHealthBar()
	{
		if (!healthBar)
			return;

		// With alwaysDisplayHealthbar off, the bar is hidden only at full health.
		if (health == maxHealth && !alwaysDisplayHealthbar)
			healthBar.SetActive(false);
		else
			healthBar.SetActive(true);


		float h = health;
		float m = maxHealth;
		// Converting to floats avoids integer division; health 30 of 120 gives a fill of 0.25.
		healthMeterImage.fillAmount = h / m;
	}

	public void AdjustHealth(HealthInfo healthInfo)
	{
		// Invincible objects ignore every change. Objects with a PlayerManager ignore negative
		// amounts, so only healing reaches them.
		if (isInvincible || (healthInfo.amount < 0 && playerHandler))
		{
			return;
		}

		health += healthInfo.amount;

		if (health <= 0)
		{
			Die(healthInfo);
			return;
		}

		// Clamping runs after the death check, so healing never lifts health above the starting
		// value.
		if (health > maxHealth)
		{
			health = maxHealth;
		}
	}

	public void Die(HealthInfo healthInfo)
	{
		foreach (GameObject prefab in deathspawnPrefabs)
			Instantiate(prefab, transform.position, transform.rotation);

		GameManager.CurrentScore += scoreValue;
		GameEvents.eventPlayerScoreIncrease.Invoke(scoreValue);

		if (spinSlotsOnDeath)
			GameEvents.eventSpinSlotReel.Invoke();

		// A SimpleEnemy removes itself through Kill; any other object is destroyed here.
		SimpleEnemy enemy = GetComponent<SimpleEnemy>();
		if (enemy)
			enemy.Kill();
		else
			Destroy(gameObject);
	}
}
