/*
 * Marks entities that act on each tick; ForeachNeighbor does not count them as hits.
 */
using LITScore.EventArg;

namespace LifeCycles.Game.Entities {
	public interface ILiving {
		void OnTick();
	}
}
