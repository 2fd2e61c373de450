/*
 * Checks the entity core in four tests. They cover weighted publish and subscribe on one entity,
 * and the lifetime of a SingletonEntity. They also cover per-frame Update and LateUpdate of an
 * entity with an UpdateComponent while EngineLoop steps, and that destroying a parent entity
 * disposes its children. Ticker and Counter are small entity types that count the calls the tests
 * check.
 */
using System.Collections.Generic;
using System.Linq;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    public class EntityTests
    {
        private class Ping { }

        /// <summary>
        /// Adding UpdateComponent in Awake is what gets Update and LateUpdate called on each frame
        /// in the third test.
        /// </summary>
        private class Ticker : Entity
        {
            public int updates, lateUpdates;

            public override void Awake(params object[] initData)
            {
                base.Awake(initData);
                AddComponent<UpdateComponent>();
            }

            public override void Update() => updates++;
            public override void LateUpdate() => lateUpdates++;
        }

        private class Counter : SingletonEntity<Counter>
        {
            public int awakes;
            public override void Awake(params object[] initData) => awakes++;
        }

        [Fact]
        public void Publish_reaches_subscribers_in_weight_order_and_UnSubscribe_stops_one()
        {
            var entity = Entity.Create(typeof(Entity));
            var calls = new List<string>();
            System.Action<Ping> low = _ => calls.Add("low");
            System.Action<Ping> high = _ => calls.Add("high");
            // Handlers run highest weight first: 10, then the default weight, then -5, so the
            // default falls between the other two.
            entity.Subscribe(low, -5);
            entity.Subscribe<Ping>(_ => calls.Add("zero"));
            entity.Subscribe(high, 10);

            var ping = new Ping();
            Assert.Same(ping, entity.Publish(ping));
            Assert.Equal(new[] { "high", "zero", "low" }, calls);

            calls.Clear();
            // high is held in a variable so that the very delegate that was subscribed can be
            // passed to UnSubscribe.
            entity.UnSubscribe(high);
            entity.Publish(new Ping());
            Assert.Equal(new[] { "zero", "low" }, calls);

            // a second handler of the same owner at the same weight runs too
            calls.Clear();
            entity.Subscribe<Ping>(_ => calls.Add("zero again"));
            entity.Publish(new Ping());
            // Sorting drops the order between the two equal-weight handlers, so the check is only
            // that all three ran.
            Assert.Equal(new[] { "low", "zero", "zero again" }, calls.OrderBy(c => c));
        }

        [Fact]
        public void SingletonEntity_creates_once_and_destroys()
        {
            Assert.False(Counter.HasInstance());
            Assert.Throws<System.Exception>(() => Counter.Instance);
            var first = Counter.CreateInstance();
            // A second CreateInstance returns the existing object, and awakes stays 1, so Awake
            // ran only once.
            Assert.Same(first, Counter.CreateInstance());
            Assert.Same(first, Counter.Instance);
            Assert.Equal(1, first.awakes);
            Assert.True(first.Enable);

            Counter.DestroyInstance();
            Assert.False(Counter.HasInstance());
            // DestroyInstance disposes the object, and the next CreateInstance builds a new one.
            Assert.True(first.IsDisposed);
            Assert.NotSame(first, Counter.CreateInstance());
            Counter.DestroyInstance();
        }

        [Fact]
        public void Entity_with_UpdateComponent_is_updated_on_every_frame()
        {
            TestWorld.Start();
            var ticker = (Ticker)Entity.Create(typeof(Ticker));
            // Three frames give three Update and three LateUpdate calls, one of each per frame.
            EngineLoop.Step(3);
            Assert.Equal(3, ticker.updates);
            Assert.Equal(3, ticker.lateUpdates);

            // A disabled entity is skipped, so one more frame leaves updates at 3.
            ticker.SetEnable(false);
            EngineLoop.Step();
            Assert.Equal(3, ticker.updates);

            Entity.Destroy(ticker);
            EngineLoop.Step();
            Assert.Equal(3, ticker.updates);
        }

        [Fact]
        public void Destroying_a_parent_destroys_its_children()
        {
            var parent = Entity.Create(typeof(Entity));
            var child = Entity.CreateWithParent<Ticker>(parent);
            Assert.Same(parent, child.GetParent<Entity>());
            // Destroying the parent also disposes the child made with CreateWithParent.
            Entity.Destroy(parent);
            Assert.True(child.IsDisposed);
        }
    }
}
