namespace PRIREREN {
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	// One random stream per requesting type, so that a type (e.g. the puzzle) can be replayed from a seed
	// without the draws of the others interfering; the untyped draws use the generator's own stream
	public class RandomGenerator {

		// seed value meaning "no fixed seed": the stream is seeded from the clock again
		private const int _UNSEEDED = int.MinValue;

		private static RandomGenerator _instance;

		private Dictionary<Type, Random> _randoms = new Dictionary<Type, Random>();

		public static RandomGenerator Instance {
			get {
				_instance = _instance == null ? new RandomGenerator() : _instance;
				return _instance;
			}
		}

		/// <summary>
		/// The first request for a type seeds its stream from the clock, so call
		/// SetRandomSeed&lt;T&gt; before the first draw to get a repeatable sequence.
		/// </summary>
		public Random GetRandom<T>() {
			Random random;
			if (!_randoms.TryGetValue(typeof(T), out random)) {
				random = new Stream(Environment.TickCount);
				_randoms[typeof(T)] = random;
			}
			return random;
		}

		public void SetRandomSeed<T>(int seed) {
			// Replaces any existing stream, so the sequence for T restarts from this seed.
			_randoms[typeof(T)] = new Stream(seed == _UNSEEDED ? Environment.TickCount : seed);
		}

		public int Next<T>(int maxValue) {
			return GetRandom<T>().Next(maxValue);
		}

		public int Next(int maxValue) {
			return Next<RandomGenerator>(maxValue);
		}

		// a stream that copies with the puzzle state it belongs to (System.Random can't be serialized on .NET)
		[Serializable]
		private class Stream : Random, ISerializable {
			private ulong _state;

			public Stream(int seed) {
				// A negative seed sign-extends to a large ulong, so every int seed still gives a
				// distinct starting state.
				_state = (ulong)seed;
			}

			private Stream(SerializationInfo info, StreamingContext context) {
				// The key must match the one written in GetObjectData.
				_state = info.GetUInt64("state");
			}

			public void GetObjectData(SerializationInfo info, StreamingContext context) {
				info.AddValue("state", _state);
			}

			protected override double Sample() {
				_state += 0x9E3779B97F4A7C15UL;
				ulong z = _state;
				z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
				z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
				// Keeps the top 53 bits of the mixed value and scales by 2^-53, so the result lies
				// in [0, 1) and never reaches 1.
				return ((z ^ (z >> 31)) >> 11) * (1.0 / (1UL << 53));
			}

			public override int Next() {
				return (int)(Sample() * int.MaxValue);
			}

			public override int Next(int maxValue) {
				// Truncates toward zero: with maxValue 10, a sample of 0.97 gives 9.
				return (int)(Sample() * maxValue);
			}

			public override int Next(int minValue, int maxValue) {
				// The range is computed in long so that, e.g., int.MinValue..int.MaxValue does not
				// overflow.
				return minValue + (int)(Sample() * ((long)maxValue - minValue));
			}

			public override double NextDouble() {
				return Sample();
			}
		}
	}
}
