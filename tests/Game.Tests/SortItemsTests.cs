// SortItems (microgames, part C): taps drop the items off the belt into the pipe below them.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SortItemsTests : GameTest
	{
		SortItems Start()
		{
			Random.seed = 3;
			Host.Scenes.MicroTester.GameName = "SortItems";
			Load("MicroTester");
			Assert.True(RunUntil(() => Find<SortItems>() != null && Find<SortItems>().items != null, 2));
			return Find<SortItems>();
		}

		[Fact]
		public void EachItemDroppedIntoItsPipeWins()
		{
			SortItems game = Start();
			Assert.True(RunUntil(() =>
			{
				Droppable next = game.items.FirstOrDefault(i => i.clamped);
				// a peanut goes to the left pipe, a vase to the middle one
				if (next != null && next.item.transform.position.x < (next.itemValue == 0 ? -4 : 2))
					Tap(next.item.transform.position.x - 1, 0);
				return Completes.Count > 0;
			}, 20));
			Assert.Equal(new[] { true }, Completes);
		}

		[Fact]
		public void AWrongPipeOrAnItemCarriedOffLoses()
		{
			SortItems game = Start();
			Droppable first = game.items[0];
			Assert.True(RunUntil(() => first.item.transform.position.x < (first.itemValue == 0 ? 2 : -4), 5));
			Tap(first.item.transform.position.x - 1, 0);
			Assert.True(RunUntil(() => Completes.Count > 0, 3));
			Assert.Equal(new[] { false }, Completes);

			Completes.Clear();
			Assert.True(RunUntil(() => Find<SortItems>() != game && Find<SortItems>() != null && Find<SortItems>().items != null, 5));
			Assert.True(RunUntil(() => Completes.Count > 0, 20));
			Assert.Equal(new[] { false }, Completes);
		}
	}
}
