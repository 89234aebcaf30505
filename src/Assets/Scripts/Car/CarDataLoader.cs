/*
 * Caches car stats. The Car table is read once by the singleton's constructor. Each car's upgrade
 * levels are parsed on first request from its Enhances strings and kept per car id.
 * GetCarLevelData and GetMaxLevel trigger that parsing, while FastGetLevel assumes it already
 * happened.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CarLevelData {
	public int maxSpeed;
	public int acc;
	public int cornerSpeed;

	public MoneyType costType;
	public int cost;
}

public class CarDataLoader {
	Dictionary<int ,CarLevelData[]> enhances;

	CarDataLoader() {
		table = CsvTable<Car>.GetTable();
		enhances = new Dictionary<int, CarLevelData[]>();
	}

	static CarDataLoader m_instance = new CarDataLoader();
	public static CarDataLoader instance {
		get {
			return m_instance;
		}
	}

	public Dictionary<int , Car> table {
		get; private set;
	}

	void LoadLevelData(Car car) {
		string[] levels = car.Enhances;

		// Per-level record parsed from one Enhances string.
		enhances[car.ID] = new CarLevelData[levels.Length];
		for(int i = 0 ; i < levels.Length ; i ++) {
			// Splits on ':' or ','. For example, "2:500,120,30,40" gives cost type 2, cost 500,
			// maxSpeed 120, acc 30 and cornerSpeed 40.
			string[] parts = levels[i].Split(seps);
			CarLevelData data = new CarLevelData();
			try {
				int id = int.Parse(parts[0]);
				data.costType = (MoneyType)id;
				data.cost = int.Parse(parts[1]);
				data.maxSpeed = int.Parse(parts[2]);
				data.acc = int.Parse(parts[3]);
				data.cornerSpeed = int.Parse(parts[4]);
				enhances[car.ID][i] = data;
			} catch(Exception ex) {
				Debug.LogError(ex + "不能加载车的升级属性:" + car.Enhances[i]);
			}
		}
	}

	/// <summary>
	/// Gets the car level data.
	/// </summary>
	/// <returns>The car level data.</returns>
	/// <param name="carID">Car I.</param>
	/// <param name="lv">Lv.</param>
	public CarLevelData GetCarLevelData(int carID , int lv) {
		if(!enhances.ContainsKey(carID)) {
			LoadLevelData(table[carID]);
		}
		// Levels are 1-based and clamped. With 5 levels, lv 0 reads slot 0 and lv 9 reads slot 4.
		lv = Mathf.Clamp(lv , 1 , enhances[carID].Length);
		return enhances[carID][lv - 1];
	}

	/// <summary>
	/// Throws KeyNotFoundException if this car's levels have not yet been parsed by GetCarLevelData
	/// or GetMaxLevel.
	/// </summary>
	public CarLevelData FastGetLevel(int carID , int lv) {
		lv = Mathf.Clamp(lv , 1 , enhances[carID].Length);
		return enhances[carID][lv - 1];
	}

	public Car GetTable(int carID) {
		return table[carID];
	}

	public int GetMaxLevel(int carID) {
		if(!enhances.ContainsKey(carID)) {
			LoadLevelData(table[carID]);
		}
		return enhances[carID].Length;
	}

	static char[] seps = new char[]{':' , ','};
}
