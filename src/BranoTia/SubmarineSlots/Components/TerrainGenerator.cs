/*
 * Streams an endless row of terrain pieces along this object's forward axis, placed _length apart
 * as children. Setup spawns the first piece from prefab index 0 and the rest at random until
 * ceil(_aheadDistance / _length) exist. Update does nothing until Setup has run. Each frame it
 * adds a piece when the newest is near _tracker, and removes the oldest once it is far behind. The
 * queue holds pieces oldest first, and _first holds the newest.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace BranoTia.SubmarineSlots.Components
{
	[SelectionBase]
	public class TerrainGenerator : MonoBehaviour
	{
		public GameObject[] TerrainPrefabs { 
			get => _terrainPrefabs;
			set {
				_terrainPrefabs = value;
			}
		}

		[SerializeField]
		private GameObject[] _terrainPrefabs;

		[SerializeField]
		private float _length = 1000;

		[SerializeField]
		[Tooltip("How many ahead to spawn")]
		private float _aheadDistance = 1500;

		[Tooltip("How many behind to keep")]
		private float _behindDistance = 500;

		[Tooltip("Always show X terrains in front of this and Y behnd it")]
		[SerializeField]
		private Transform _tracker;

		private Vector3 _nextPos = Vector3.zero;

		private Queue<Transform> _terrainQueue = new Queue<Transform>();
		private Transform _first;
		private bool _isSetup;

		public IEnumerable<Transform> TerrainQueue => _terrainQueue;

		public void Setup()
		{
			_isSetup = true;
			CreateNext(false);
			// For example, 1500 / 1000 gives 2 pieces, counting the one just made.
			var numTerrains = Mathf.CeilToInt(_aheadDistance / _length);
			for(int i = 1; i < numTerrains; i++)
			{
				CreateNext();
			}
		}

		private void Update()
		{
			if (!_isSetup || _tracker == null)
				return;

			// The head of the queue is the oldest piece; Setup enqueues at least one before Update
			// proceeds.
			var lastTerrain = _terrainQueue.Peek();

			// is the end within ahead distance of tracker
			var distNext = Vector3.Distance(_first.position, _tracker.position);
			if(distNext < _aheadDistance)
			{
				// At most one piece is added per frame.
				CreateNext();
			}

			// is the tracker behind it and beyond behindDistance
			var isBehind = _tracker.InverseTransformPoint(lastTerrain.position).z < 0;
			var distLast = Vector3.Distance(lastTerrain.position, _tracker.position);
			// The extra _length keeps a piece until its pivot is over 1500 units away with the
			// defaults of 500 and 1000.
			if(isBehind && distLast > _behindDistance + _length)
			{
				Destroy(lastTerrain.gameObject);
				_terrainQueue.Dequeue();
			}
		}

		private void CreateNext(bool random=true)
		{
			var terrain = 0;
			if(random) {
				terrain = UnityEngine.Random.Range(0, _terrainPrefabs.Length);
			}

			var prefab = _terrainPrefabs[terrain];
			var spawnPos = _nextPos;

			var t = Instantiate(prefab, spawnPos, transform.rotation, transform);
			_terrainQueue.Enqueue(t.transform);
			_first = t.transform;
			// _nextPos starts at world zero and is used as a world position, whatever this
			// object's own position is.
			_nextPos += transform.forward * _length;
		}
	}
}
