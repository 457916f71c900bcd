/*
 * Puts MainManager into the scene, then runs console-driven frames.
 */
using System;
using UnityEngine;
using ixreVel;

// 启动：相当于场景里挂着 MainManager 的物体，再由控制台播放器逐帧运行
new GameObject("MainManager").AddComponent<MainManager>();
ConsolePlayer.Run(Console.In);
