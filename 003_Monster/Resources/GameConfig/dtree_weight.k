id	power2	power3	power4	power5	weight1	weight2	weight3	weight4
1	0	2	5	10				
2	0	2	5	10				
3	0	2	5	10				
4	0	2	5	10				
5	0	2	5	10				
