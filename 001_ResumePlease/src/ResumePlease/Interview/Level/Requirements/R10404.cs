namespace ResumePlease.Interview.Level.Requirements
{
    //NOTE 语言文档不用
}
