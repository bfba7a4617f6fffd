using Xunit;

// 各测试类共用 WinForms 与进程级的静态状态（导出任务、转换进度），不并行运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]
